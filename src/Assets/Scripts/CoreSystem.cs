using UnityEngine;


//base of the engine's core systems (GameEngine)
public class CoreSystem : MonoBehaviour
{
}
