// Stand-in for iTween, the tweening plug-in: the object reaches the end value once the time has passed on the clock.
using UnityEngine;

public class iTween
{
    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        // Jumps; iTween moves gradually.
        Time.Schedule(time, target, () => target.transform.position = position);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Time.Schedule(time, target, () => target.transform.localScale = scale);
    }
}
