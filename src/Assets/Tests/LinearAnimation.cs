/*
 * Each frame, ping-pongs the local position and uniform scale between origin and target over one
 * period, with the motion eased by cubing.
 */
using static UnityEngine.Vector3;

using UnityEngine;

namespace Assets.Tests
{
  public class LinearAnimation : MonoBehaviour
  {
    public Vector3 originPos, targetPos;
    public float originScale       = 1f;
    public float targetScale       = 1f;
    public float period            = 5f;

    private void Update()
    {
      var L = period / 2;

      var mod = Time.time % period;
      if (mod > L)
        mod = period - mod;

      var t = mod / L;
      // Cubing eases the start: halfway through a leg, t=0.5 becomes 0.125 of the distance.
      t *= t*t;
  
      transform.localPosition = Vector3.Lerp(originPos, targetPos, t);
      transform.localScale    = Vector3.one * Mathf.Lerp(originScale, targetScale, t);
    }
  }
}
