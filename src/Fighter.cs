using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Animator))]
public class Fighter : MonoBehaviour
{
    public float healthPower;

    CapsuleCollider caps;
    public bool dead;

    public enum FighterState
    {
        Idle,PistolFire,RightRunFire,LeftRunFire,FrontFire
    }

    bool chance = true;
    public Image healthImage;

    private void OnEnable()
    {
        EventManager.IncreaseLife += AddSumLife;
    }

    private void OnDisable()
    {
        EventManager.IncreaseLife -= AddSumLife;
    }
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Player and enemies share this script. Only a root whose name lacks "Enemy" drives the
        // bar and game events.
        if (!(transform.root.name.Contains("Enemy")))
        {
            // The bar measures against 300 health, so 150 health fills it halfway.
            healthImage.fillAmount = healthPower / 300;
            if (healthPower <= 0)
            {
                // This fires every frame while health is at or below zero. GamePlay's over flag
                // limits it to one game over.
                EventManager.PerformActionEvents(1);
            }
            // The chance flag allows one pause and offer per drop below 30, while health is above
            // zero. AddSumLife re-arms it.
            else if (healthPower < 30 && chance)
            {
                chance = false;
                Time.timeScale = 0;
                EventManager.PerformActionEvents(3);
            }
        }
    }

    void AddSumLife()
    {
        if (!(transform.root.name.Contains("Enemy")))
        {
            healthPower += 100;
            Time.timeScale = 1;
            chance = true;
        }
    }
}
