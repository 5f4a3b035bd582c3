/*
 * Moves a dance item sideways along a sine wave. Each call to Next steps it through a chain of
 * types and sprites, and it destroys itself after the last one. It unregisters from the dancing
 * game when destroyed.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{

  /// <summary>
  /// A destroyable and touchable item in the Dancing game.
  /// </summary>
  public sealed class DanceTouchable : MonoBehaviour
  {

    public enum Type
    {
      Normal,
      GainLife,
      Slow,
      Bonanza,
      AntiBonanza,
      OmniTarget,
      DoNothing,
      Strong,
      Show,
      Hide,
      ShowHide,
    }

    private Transform _transform;
    private SpriteRenderer _spriteRenderer;
    public Type _type;
    [SerializeField] private float semiAmplitudeY = 0.5f;
    [SerializeField] private float wavePeriodX = 2;
    public Type[] nextTypes;
    public Sprite[] nextSprites;
    public float touchPointsMultiplier = 1;
    public float velocityX = 2;
    public float currentX;
    private float initialX;
    private float initialY;
    /// <summary>
    /// Starts at -1 so the first Next call selects entry 0 of nextTypes and nextSprites.
    /// </summary>
    private int nextIndex = -1;

    public Type type
    {
      get { return _type; }
    }

    private SpriteRenderer spriteRenderer
    {
      get
      {
        // Cached on first use. It stays null when the renderer is not a SpriteRenderer, and every
        // caller checks for that.
        if (_spriteRenderer == null)
          _spriteRenderer = renderer as SpriteRenderer;
        return _spriteRenderer;
      }
    }

    private void Start()
    {
      _transform = transform;
      initialY = _transform.position.y;
      currentX = _transform.position.x;
    }

    private void Update()
    {
      Vector3 position = _transform.position;
      float x = position.x + Time.deltaTime * velocityX;
      position.x = x;
      // The sine argument is x divided by wavePeriodX. With the defaults the wave repeats every 4π
      // (about 12.6) units and swings 0.5 above and below the starting height.
      position.y = initialY + Mathf.Sin(x / wavePeriodX) * semiAmplitudeY;
      _transform.position = position;
      if (type == Type.Show || type == Type.Hide)
        renderer.enabled = true;
    }

    private void OnDestroy()
    {
      DancingGame game = (DancingGame)FindObjectOfType(typeof(DancingGame));
      // FindObjectOfType returns null when no dancing game exists, so the removal is skipped then.
      if (game != null)
        game.Remove(this);
    }

    public void SetSortingOrder(int sortingOrder)
    {
      if (spriteRenderer != null)
        spriteRenderer.sortingOrder = sortingOrder;
    }

    public void Next()
    {
      if (type == Type.DoNothing)
        return;

      nextIndex += 1;
      // Past the last entry the item is destroyed. nextSprites is indexed the same way, so it
      // needs at least as many entries as nextTypes.
      if (nextIndex >= nextTypes.Length)
      {
        Destroy(gameObject);
        return;
      }

      _type = nextTypes[nextIndex];
      if (spriteRenderer != null)
        spriteRenderer.sprite = nextSprites[nextIndex];
    }

  }

}
