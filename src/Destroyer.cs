using UnityEngine;

public class Destroyer : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }
    /// <summary>
    /// Removes this whole GameObject, not just the component.
    /// </summary>
    public void Destr()
    {
        Destroy(gameObject);
    }
}
