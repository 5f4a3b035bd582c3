/*
 * Spawns a random tile prefab whenever a timer runs out, gives it a Move component with a fixed x
 * velocity, and parents it to this spawner. The interval is tileWidth / |tileVelocityX|, which is
 * 20 / 2 = 10 seconds by default, so each tile starts one width behind the one before it. The
 * timer is frozen while the game counts down.
 */
using UnityEngine;

namespace com.galdeno.santaquest.shared
{
    /// <summary>
    /// Spawns randomly chosen prefabs from tilePrefabs such that one spawns immediately and
    /// the rest spawn at a fixed interval (based on tileVelocityX and tileWidth).
    /// </summary>
    public sealed class TileSpawningPoint : MonoBehaviour
    {
		[SerializeField]
		private TiledGame game;

		[SerializeField]
		private float tileVelocityX = -2;
		
		[SerializeField]
		private float tileWidth = 20;
		
		private float timeBetweenSpawnings;
		
		/// <summary>
		/// Starts at 0, so the first running frame spawns a tile immediately.
		/// </summary>
		private float timeToNextSpawning;
		
		[SerializeField]
		private GameObject[] tilePrefabs;
		
		private Transform _transform;



        #region Initialization

        private void Awake()
        {
			_transform = transform;
			timeBetweenSpawnings = tileWidth / Mathf.Abs(tileVelocityX);
        }
		
		private void Start()
		{
			if(game == null)
			{
				game = (TiledGame)FindObjectOfType(typeof(TiledGame));
			}
		}
		
		#endregion
		
		
		
		#region Update

        private void Update()
        {
			if(game.countingDown)
			{
				return;
			}

            timeToNextSpawning -= Time.deltaTime;
            if(timeToNextSpawning <= 0)
            {
                Spawn();
            }
        }
		
		#endregion
		
		
		
		#region Spawning
		
		private void Spawn()
		{
			var velocity = new Vector3(tileVelocityX, 0, 0);
			
			var tilePrefab = tilePrefabs[Random.Range(0, tilePrefabs.Length)];
			// The timer is at or below zero here. Offsetting by it advances the tile along its
			// velocity by the overshoot: for example, -0.03 s at velocity -2 moves it -0.06 in x,
			// which keeps the spacing exact.
			var tile = (GameObject)Instantiate(tilePrefab, _transform.position - timeToNextSpawning * velocity, _transform.rotation);

			var move = tile.AddComponent<Move>();
			move.velocity = velocity;
			
			tile.transform.parent = _transform;
			
			// Adding the interval keeps the leftover overshoot, so late frames do not shift the
			// schedule.
			timeToNextSpawning += timeBetweenSpawnings;
        }
        
        #endregion
    }
}
