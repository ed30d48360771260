using UnityEngine;

/// <summary>
/// On a wheel: the whole seconds between leaving the ground and touching it again count into the
/// score's air time.
/// </summary>
public class CheckAirTime : MonoBehaviour
{
    float timeLeftGround = -1;

    void OnCollisionExit2D(Collision2D coll)
    {
        timeLeftGround = Time.time;
    }

    void OnCollisionEnter2D(Collision2D coll)
    {
        if (timeLeftGround < 0)
            return;
        ScoreManager.Instance.airTime += (int)(Time.time - timeLeftGround);
        timeLeftGround = -1;
        ScoreManager.Instance.changeScore();
    }
}
