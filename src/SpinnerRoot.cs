using UnityEngine;
//! SpinnerRoot Class
public class SpinnerRoot : MonoBehaviour
{
    #region fields
    /// <summary>
    /// When set, Spinner.Init takes the colour it is given; otherwise the spinner keeps its own.
    /// </summary>
    public bool colorChange = true;
    public Renderer[] parts;
    #endregion
    #region BasicRegion
    public void Init(Color color)
    {
        foreach (Renderer part in parts)
        {
            part.material.color = color;
        }
    }
    /// <summary>
    /// The parts leave the spinner and fly apart, each pushed away from exPos with expForce.
    /// </summary>
    public void BreakParts(Vector3 exPos, float expForce)
    {
        foreach (Renderer part in parts)
        {
            part.transform.SetParent(null);
            part.gameObject.AddComponent<Rigidbody>().AddForce((part.transform.position - exPos).normalized * expForce, ForceMode.Impulse);
        }
    }
    #endregion
}
