/*
 * Destroys the whole game object of every collider that enters this object's trigger, whatever it
 * is.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public sealed class CandyCaneGameDestroyer : MonoBehaviour
    {
        [SerializeField]
        private CandyCaneGame game;

        void Start()
        {
            if (game == null)
                game = (CandyCaneGame)FindObjectOfType(typeof(CandyCaneGame));
        }

        void OnTriggerEnter(Collider otherCollider)
        {
            Destroy(otherCollider.gameObject);
        }
    }
}
