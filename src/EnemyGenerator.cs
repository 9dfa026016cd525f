/*
 * Spawns enemy prefabs on a repeating random timer and picks a spawn point by prefab slot. The
 * delay range is read from the static GamePlay.mode once in Start, and each spawn schedules the
 * next one.
 */
using UnityEngine;

public class EnemyGenerator : MonoBehaviour
{
    public GameObject[] RightPoints, LeftPoints;
    public GameObject FrontPoint;

    public GameObject[] EnemyPrefabs;
    int index;
    Vector2 timeRange = new Vector2(2, 4);

    // Start is called before the first frame update
    void Start()
    {
        // Any other mode keeps the field default of 2 to 4 seconds, the same as Easy, while Hard
        // draws each float delay from 2 to 3 seconds.
        switch (GamePlay.mode)
        {
            case "Easy":
                timeRange =new Vector2(2,4);
                break;
            case "Medium":
                timeRange = new Vector2(2, 3.5f);
                break;
            case "Hard":
                timeRange = new Vector2(2, 3);
                break;
            default:
             
                break;
        }

        Invoke("GenerateEnemy", Random.Range(timeRange.x, timeRange.y));
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void GenerateEnemy()
    {
        // The int overload excludes the upper bound, so every prefab slot can be picked. Slots
        // above 2 spawn nothing that cycle, but the timer still continues.
        index = Random.Range(0, EnemyPrefabs.Length);

        switch (index)
        {
            case 0:
                Instantiate(EnemyPrefabs[index], RightPoints[Random.Range(0,RightPoints.Length)].transform.position, Quaternion.identity);
                break;
            case 1:
                Instantiate(EnemyPrefabs[index], LeftPoints[Random.Range(0, LeftPoints.Length)].transform.position, Quaternion.identity);
                break;
            case 2:
                // The front spawn is turned 180 degrees about Y.
                Instantiate(EnemyPrefabs[index], FrontPoint.transform.position, Quaternion.Euler(new Vector3(0,-180,0)));
                break;
            default:
                break;
        }
        Invoke("GenerateEnemy", Random.Range(timeRange.x, timeRange.y));
    }
}
