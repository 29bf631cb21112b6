using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L22
{
/// <summary>
/// Data of one washable on its basket object: its sprites for each stage of the wash, where it
/// sits inside the machine and on the cleaning board, and its objective word.
/// </summary>
public class WashableModel : MonoBehaviour
{
    public string Objective;

    public Sprite MarkerSprite;
    public Sprite DirtySprite;
    public Sprite WrinkledSprite;
    public Sprite CleanedSprite;
    // Optional: only washables with a hanged look have one.
    public Sprite HangedSprite;

    public Sprite WashingInteriorSprite;
    public int WashingInteriorOrder;
    public Vector3 WashingInteriorPosition;

    public Vector3 CleanPosition;
    public Vector3 CleanScale;
    public Vector3 CleanAngles;
    public Vector3 CleaningScale;
}
}
