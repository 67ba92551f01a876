/*
 * Displays a smoothed frame time and frame rate in this object's Text, but Start hides the object
 * until it is reactivated.
 */
using UnityEngine;
using UnityEngine.UI;

public class FPSDisplay : MonoBehaviour
{
    float deltaTime = 0.0f;

    void Start()
    {
        gameObject.SetActive(false);
    }

    void Update()
    {
        deltaTime += (Time.deltaTime - deltaTime) * 0.1f;
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;

        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
        this.GetComponent<Text>().text = text;
    }
}
