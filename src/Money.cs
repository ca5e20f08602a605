/*
 * Defines a MonoBehaviour whose Start method does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class Money : MonoBehaviour
{
    void Start()
    {
        
    }
}
