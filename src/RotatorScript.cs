using UnityEngine;

public class RotatorScript : MonoBehaviour
{
    /// <summary>
    /// A half turn about z spins the screen under the rotator upside down; a second one turns it back.
    /// </summary>
    public void SpinScreen()
    {
        transform.Rotate(0, 0, 180);
    }
}
