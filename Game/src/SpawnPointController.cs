/*
 * Gives SpawnController the first node and platform for creatures spawned here.
 */
using UnityEngine;

public class SpawnPointController : MonoBehaviour
{
    public GameObject firstNode;
    public GameObject spawnOnPlatform;
}
