/*
 * Bobs the object up and down at a random per-frame speed, reversing after it has travelled more
 * than 0.3 units.
 */
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L22
{
public class LaundryWashingInterior : MonoBehaviour
{
    bool GoingDown;
    float Speed;
    float CurValue = 0;
    float MaxValue = 0.3f;
    void Start()
    {
        GoingDown = Random.value > 0.5f;
        Speed = Random.Range(0.01f, 0.05f);
    }

    void Update()
    {
        Vector3 Pos = transform.position;
        if (GoingDown)
        {
            Pos.y -= Speed;
        }
        else
        {
            Pos.y += Speed;
        }
        // Movement is per frame, not time-scaled. At speed 0.04, the direction flips on the eighth
        // frame, when CurValue reaches 0.32.
        CurValue += Speed;
        transform.position = Pos;

        if (CurValue > MaxValue)
        {
            GoingDown = !GoingDown;
            CurValue = 0f;
        }
    }
}
}
