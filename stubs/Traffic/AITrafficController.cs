// Stand-in for the Simple Traffic System asset's controller: the settings the scripts give it.
using UnityEngine;

namespace TurnTheGameOn.SimpleTrafficSystem
{
    public class AITrafficController : MonoBehaviour
    {
        public static AITrafficController Instance;
        public Transform centerPoint;
        public int carsInPool, density;
        public float spawnRate, minSpawnZone, cullHeadLight, actizeZone, spawnZone;

        void Awake()
        {
            Instance = this;
        }
    }
}
