// Stand-in for the car controller, which can't be had here: it drives nothing, counts the
// collisions that the physics reports to the car, and puts the car back at a given place.
using UnityEngine;

public class RCCCarControllerV2 : MonoBehaviour
{
    public float speed;
    int hits;

    void OnCollisionEnter()
    {
        hits++;
    }

    public int GetNoOFHits()
    {
        return hits;
    }

    public void resetTest(Transform location)
    {
        transform.position = location.position;
        transform.rotation = location.rotation;
    }
}
