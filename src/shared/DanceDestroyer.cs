/*
 * Acts as a trigger sink: every object whose collider enters this trigger is destroyed, and dance
 * touchables are first reported to the dancing game as misses.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{

  /// <summary>
  /// Destroys any DanceTouchable collider that collides with its parent Collider.
  /// </summary>
  public sealed class DanceDestroyer : MonoBehaviour
  {

    [SerializeField] private DancingGame game = null;

    private void Start()
    {
      if (game == null)
        game = (DancingGame)FindObjectOfType(typeof(DancingGame));
    }

    private void OnTriggerEnter(Collider otherCollider)
    {
      DanceTouchable danceTouchable = otherCollider.GetComponent<DanceTouchable>();
      if (danceTouchable != null)
        game.OnMiss(danceTouchable);
      Destroy(otherCollider.gameObject);
    }
  }

}
