/*
 * A MonoBehaviour whose Start and Update bodies are empty.
 */
using UnityEngine;

public class NewMonoBehaviourScript : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {

    }
}
