/*
 * Scrolls this renderer's main texture sideways at the game's speed, keeping the offset between 0
 * and 1 so the texture repeats without the value growing.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    public class BackgroundScrollerScriptCandyCane : MonoBehaviour
    {
        public CandyCaneGame game;
        private float pos = 0;

        void Start()
        {
            if (game == null)
                game = (CandyCaneGame)FindObjectOfType(typeof(CandyCaneGame));
        }

        void Update()
        {
            pos += (game.speed * Time.deltaTime);
            if (pos > 1)
                pos -= 1;
            renderer.material.mainTextureOffset = new Vector2(pos, 0);
        }
    }
}
