/*
 * Serializable data for one cloud: its object, a follower object, a move speed and a stored local
 * position.
 */
using UnityEngine;

[System.Serializable]
public class Cloud
{
    //move speed
    public float m_MoveSpeed;                                       

    //cloud 
    public GameObject m_Cloud;

    //cloud follower
    public GameObject m_CloudFollower;

    public Vector3 m_OriginalLocalPos;
}
