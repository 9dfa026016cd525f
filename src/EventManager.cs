/*
 * Static hub that maps an integer id to one of four static events so Fighter and GamePlay can
 * signal each other: 1 is player killed, 2 is add points, 3 is offer a chance, and 4 is increase
 * life.
 */
using UnityEngine;

public class EventManager : MonoBehaviour
{
    public delegate void EventAction();

    public static event EventAction PlayerKilled;
    public static event EventAction AddPoints;
    public static event EventAction Chance;
    public static event EventAction IncreaseLife;

    public static void PerformActionEvents(int id)
    {
        switch (id)
        {
            case 1:
                PlayerKilled();
                break;
            case 2:
                AddPoints();
                break;
            case 3:
                Chance();
                break;
            case 4:
                IncreaseLife();
                break;
            default:
                break;
        }
    }
}
