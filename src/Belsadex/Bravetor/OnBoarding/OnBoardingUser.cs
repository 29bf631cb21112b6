/*
 * Holds the answers gathered during onboarding (email, password, age, child name, level and
 * gender) on one component that other onboarding screens write into, and turns them into a Child.
 * The fields are hidden from the inspector, so code sets them.
 */
using UnityEngine;

namespace Belsadex.Bravetor.OnBoarding
{
    public class OnBoardingUser : MonoBehaviour
    {
        [HideInInspector]
        public OnBoardingManager onBoarding;

        [HideInInspector]
        public string email;
        [HideInInspector]
        public string password;

        [HideInInspector]
        public int age = 2;
        [HideInInspector]
        public string childName = "Your Child";
        [HideInInspector]
        public int level;
        [HideInInspector]
        public Child.GenderApi gender;

        [HideInInspector]
        public User user;
        [HideInInspector]
        public Child child;

        public delegate void OnCreateChildDelegate(bool success, string txt, int[] errors);
        /// <summary>
        /// Static, so its subscribers are shared by every instance.
        /// </summary>
        public static event OnCreateChildDelegate OnCreateChild;

        public void CreateChild(bool anonymous = false)
        {
            // With anonymous true, a stock anonymous child is created on the server for
            // RalrezoManager's user, and the result is rebroadcast through OnCreateChild. With
            // false, only a local Child is built from the collected fields and no request is made.
            if (anonymous)
            {
                child = Child.getAnonymousChild();

                RalrezoAPI.getInstance()
                        .CreateChild(
                                RalrezoManager.GetInstance().user,
                                child,
                                new onResultRequest(onCreateChild)
                        );
            }
            else
            {
                child = new Child();
                child.name = this.childName;
                child.age = this.age;
                child.gender = this.gender;
                child.level = this.level;
            }
        }

        void onCreateChild(bool success, string txt, int[] errors)
        {
            OnCreateChild(success, txt, errors);
        }
    }
}
