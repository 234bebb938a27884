using UnityEngine;

/// <summary>
/// Has no behaviour of its own, so attaching it only marks the object with this component type.
/// </summary>
public class MultiCoin : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
