using UnityEngine;

/*Spawns Columns in random positions
 Spawns upto a particular spawnrate time and spawns new columns at random vertical positions repeatedly 
 Once a number of columns are spawned, for example, five columns, then the ObjectPooler will reclaim the first column that 
 it spawned and use it again by setting it to a spawn position relative to the original instantiated position
*/
public class ObjectPooler : MonoBehaviour
{
    public GameObject columnPrefab;
    /// <summary>
    /// The pool is created once in Start, so changes after that have no effect.
    /// </summary>
    public int columnPoolSize = 5;
    public float columnMin = -1.5f, columnMax = 1.5f;    // creates a column between -1.5 and 1.5
    private GameObject[] columns;
    private Vector2 objectPoolPosition = new Vector2(-15, -25);
    /// <summary>
    /// Min and max are equal, so every column spawns at y 7.
    /// </summary>
    public float spawnYPositionMin = 7.0f, spawnYPositionMax = 7.0f;
    private float timeSinceLastSpawned; //Keeps checking after a while if a column has been spawned
    public static float spawnRate = 2.0f; //Spawns new columns at 2.0f which can be seen after 2 seconds
    private int currentColumn = 0;

    //To create an array or a collection of columns to avoid multiple instantiations by placing, moving and consuming the objects
    //Reclaim them and replace them
    //groups the columns using a for loop
    void Start()
    {
        timeSinceLastSpawned = 0;
        columns = new GameObject[columnPoolSize];
        for (int i = 0; i < columnPoolSize; i++)
        {
            // Pooled columns wait far off-screen until first moved to a spawn point.
            columns[i] = Instantiate(columnPrefab, objectPoolPosition, Quaternion.identity );

        }
    }

    //If the time since last spawned has reached the spawn rate value then
    //that is ( >= spawnRate) then reset the time since last spawned to 0 and
    //initialize a random column between the min and max value and spawn them off
    //a random y position
    void Update()
    {
        timeSinceLastSpawned += Time.deltaTime;

        // spawnRate is a time in seconds between spawns, so lowering it spawns faster.
        if(timeSinceLastSpawned >= spawnRate)
        {
            timeSinceLastSpawned = 0;

            float spawnXPosition = Random.Range(columnMin, columnMax);
            float spawnYPosition = Random.Range(spawnYPositionMin,spawnYPositionMax);

            columns[currentColumn].transform.position = new Vector2(spawnXPosition, spawnYPosition);
            currentColumn++;

            // Wraps round the pool so the oldest column is reused; with 5 columns and 2 second
            // spawns, each one returns after 10 seconds.
            if (currentColumn >= columnPoolSize)
            {
                currentColumn = 0;
            }

        }
    }
}
