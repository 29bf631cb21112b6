/*
 * A washing method that keeps the interior particle system stopped until washing starts. On the
 * first action call with Washing set, it starts the particles and gives each interior child a
 * bobbing LaundryWashingInterior. FinishWashing stops the particles and removes those components.
 */
using UnityEngine;
namespace Belsadex.Bravetor.Lessons.L22
{
public class Laundry : WashingMethod
{
    public GameObject WashingInteriors;
    bool Started;

    void Start()
    {
        WashingInteriors.GetComponent<ParticleSystem>().Stop();
    }

    public override void FinishWashing()
    {
        WashingInteriors.GetComponent<ParticleSystem>().Stop();
        for (int i = 0; i < WashingInteriors.transform.childCount; i++)
        {
            // Removing the component stops a child's bobbing and leaves the child wherever it last
            // moved.
            Destroy(WashingInteriors.transform.GetChild(i).gameObject.GetComponent<LaundryWashingInterior>());
        }
    }

    override protected void WashingActionMethod()
    {
        // Started makes setup run once; otherwise, every call while washing would add another
        // bobbing component to each child.
        if (Washing && !Started)
        {
            WashingInteriors.GetComponent<ParticleSystem>().Play();
            for (int i = 0; i < WashingInteriors.transform.childCount; i++)
            {
                WashingInteriors.transform.GetChild(i).gameObject.AddComponent<LaundryWashingInterior>();
            }
            Started = true;
        }
    }
}
}
