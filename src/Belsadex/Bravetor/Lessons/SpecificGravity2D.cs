using UnityEngine;
using System.Collections.Generic;

namespace Belsadex.Bravetor.Lessons 
{
    public class SpecificGravity2D : MonoBehaviour {

        public Vector2 gravity;
    
        // Static list
        public static List<SpecificGravity2D> list;
    
        // Add the alement with its gravity
        void Awake()
        {
            // The static list is shared by all instances. The first Awake creates it, and only
            // OnDestroy removes entries.
            if (list == null)
                list = new List<SpecificGravity2D>();
            list.Add(this);
        }

        void FixedUpdate()
        {
            // Force = gravity * mass, so every body accelerates by exactly gravity whatever its
            // mass.
            GetComponent<Rigidbody2D>().AddForce(gravity*GetComponent<Rigidbody2D>().mass);
        }
    
        // Remove element from list
        void OnDestroy()
        {
            list.Remove(this);
        }
    
        // Static method to change gravity of all SpecificGravity2D
        public static void changeAllSpecificGravity(Vector2 gravity)
        {
            // Reaches every registered instance that has not been destroyed, including inactive
            // ones.
            foreach (SpecificGravity2D elemet in list)
            {
                elemet.gravity = gravity;
            }
        }
    } 
}
