/*
 * Tints the effect's main particle system with the given colour and starts it playing.
 */
using UnityEngine;
//! RageParticle Class
public class RageParticle : MonoBehaviour
{
    #region fields
    public ParticleSystem mainParticle;
    #endregion
    #region BasicRegion
    public void Init(Color color)
    {
        mainParticle.startColor = color;
        mainParticle.Play();
    }
    #endregion
}
