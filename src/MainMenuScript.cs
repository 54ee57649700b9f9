using UnityEngine;

/// <summary>Area holds a field of it and uses nothing of it.</summary>
public class MainMenuScript : MonoBehaviour {
}
