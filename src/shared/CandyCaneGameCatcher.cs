/*
 * Moves the catcher between the depth slots in zs on swipes and hands any catchable it touches to
 * the game. Swipes are ignored during the countdown, and each contact goes to CandyCaneGame.OnHit
 * before the item's own OnHit.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public sealed class CandyCaneGameCatcher : MonoBehaviour
    {
        [SerializeField]
        private CandyCaneGame game;
        [SerializeField]
        private float[] zs = new float[] { -2f, 0f, 2f, 4f };

        private Swipe swipe;
        private int _zIndex;

        private int zIndex
        {
            get
            {
                return _zIndex;
            }
            set
            {
                // Setting clamps to the zs range and moves the transform: with the default slots,
                // index 3 puts z at 4, and a further up swipe leaves it there.
                _zIndex = Mathf.Clamp(value, 0, zs.Length - 1);
                Vector3 position = _transform.position;
                position.z = zs[_zIndex];
                _transform.position = position;
            }
        }

        private Transform _transform;

        void Awake()
        {
            _transform = transform;
            swipe = new Swipe();
        }

        void Start()
        {
            if (game == null)
                game = (CandyCaneGame)FindObjectOfType(typeof(CandyCaneGame));
        }

        void Update()
        {
            if (game.countingDown)
                return;

            swipe.Update();
            switch (swipe.value)
            {
                case Swipe.Value.Up:
                    ++zIndex;
                    break;
                case Swipe.Value.Down:
                    --zIndex;
                    break;
            }
        }

        void OnTriggerEnter(Collider other)
        {
            TiledGameCatchable item = other.GetComponent<TiledGameCatchable>();
            // Colliders without a TiledGameCatchable are ignored.
            if (item == null)
                return;

            game.OnHit(item);
            item.OnHit();
        }
    }
}
