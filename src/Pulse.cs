/*
 * Pulses the object's scale up and back MyTimes times with iTween, then sets the scale to one and
 * removes this component. Awake fills EndVector before the Start coroutine uses it.
 */
using UnityEngine;

public class Pulse : MonoBehaviour
{
    private Vector3 MyVector;

    private Vector3 EndVector;
    public float speed = 0.5f;
    public int MyTimes = 1;
    // Use this for initialization
    void Awake()
    {
        MyVector = transform.localScale;
        // Each axis gains 0.3, so a starting scale of 1 gives 1.3.
        EndVector.x = MyVector.x + 0.3f;
        EndVector.y = MyVector.y + 0.3f;
        EndVector.z = MyVector.z + 0.3f;
    }

    System.Collections.IEnumerator Start()
    {
        int DoTimes = 0;
        while (DoTimes < MyTimes)
        {
            DoTimes++;
            iTween.ScaleBy(gameObject, EndVector, speed * 0.3f);
            yield return new WaitForSeconds(speed * 0.3f);
            iTween.ScaleTo(gameObject, new Vector3(1.0f, 1.0f, 1.0f), speed);
            yield return new WaitForSeconds(speed);
        }
        transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        // Removes only this component and leaves the GameObject in place.
        Destroy(GetComponent<Pulse>());
    }
}
