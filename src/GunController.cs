using UnityEngine;

/// <summary>
/// Fires a shot and takes the damage of the Weapon beside it from the Fighter it hits. The player's
/// gun fires only through GamePlay; an enemy's gun fires at the player on its own.
/// </summary>
public class GunController : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        if (transform.root.name.Contains("Enemy"))
        {
            InvokeRepeating("FireGun", 2f, 2f);
        }
    }

    public void FireGun()
    {
        // The player shoots from the camera along its facing; an enemy shoots straight at the camera.
        Transform player = Camera.main.transform;
        Vector3 origin = player.position;
        Vector3 direction = player.forward;
        if (transform.root.name.Contains("Enemy"))
        {
            origin = transform.position;
            direction = player.position - origin;
        }

        RaycastHit hit;
        if (Physics.Raycast(origin, direction, out hit))
        {
            Fighter target = hit.collider.GetComponent<Fighter>();
            if (target != null && !target.dead)
            {
                target.healthPower -= GetComponent<Weapon>().damagePower;
                // Only an enemy dies here; the player's Fighter raises game over itself.
                if (target.healthPower <= 0 && target.transform.root.name.Contains("Enemy"))
                {
                    target.dead = true;
                    EventManager.PerformActionEvents(2);
                    Destroy(target.gameObject);
                }
            }
        }
    }
}
