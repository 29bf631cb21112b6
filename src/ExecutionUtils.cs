/*
 * Calls GameController methods either at once through reflection, casting the result to float, or
 * by name after a delay through Unity's Invoke.
 */
using UnityEngine;
using System.Reflection;
using Belsadex.Bravetor.Model;
using Belsadex.Bravetor.Lessons;

public class ExecutionUtils
{
    public static float ExecuteFunctionWithNoDelay(MethodInfo method, GameController controller)
    {
        return (float)method.Invoke(controller, null);
    }

    public static void ExecuteFunctionWithDelay(string method, float delay, GameController controller)
    {
        controller.Invoke(method, delay);
    }
}
