/*
 * Creates five audio players from prefabs that persist across scene loads, and exposes their
 * AudioSource components through static fields so other scripts can play the background, beep,
 * fire, empty and reload sounds. The static flag limits creation to the first Start that runs.
 */
using UnityEngine;

public class SoundSettings : MonoBehaviour {

    public GameObject BGSoundPrefab;
    private GameObject BGSoundObj;
    /// <summary>
    /// Static, so every instance shares it; only the first Start assigns it.
    /// </summary>
    public static AudioSource BGSound;
    public GameObject BeepSoundPrefab;
    private GameObject BeepSoundObj;
    public static AudioSource BeepSound;
    public GameObject FireSoundPrefab;
    private GameObject FireSoundObj;
    public static AudioSource FireSound;
    public GameObject EmptySoundPrefab;
    private GameObject EmptySoundObj;
    public static AudioSource EmptySound;
    public GameObject ReloadSoundPrefab;
    private GameObject ReloadSoundObj;
    public static AudioSource ReloadSound;
    /// <summary>
    /// Static, so it stays true across scene loads; any later instance skips creation, which keeps
    /// the persistent players from being duplicated.
    /// </summary>
    public static bool initialized = false;

    void Start () {
        if (!initialized) {
            
                //Background sound 
                BGSoundObj = Instantiate(BGSoundPrefab , Vector3.zero , Quaternion.identity);
                BGSound = BGSoundObj.GetComponent<AudioSource>();
                // Keeps the spawned object alive through scene loads, so the static reference
                // stays usable.
                DontDestroyOnLoad(BGSound);
                //Beep sound 
                BeepSoundObj = Instantiate(BeepSoundPrefab, Vector3.zero, Quaternion.identity);
                BeepSound = BeepSoundObj.GetComponent<AudioSource>();
                DontDestroyOnLoad(BeepSound);
                //Fire sound 
                FireSoundObj = Instantiate(FireSoundPrefab, Vector3.zero, Quaternion.identity);
                FireSound = FireSoundObj.GetComponent<AudioSource>();
                DontDestroyOnLoad(FireSound);
                //Empty sound 
                EmptySoundObj = Instantiate(EmptySoundPrefab, Vector3.zero, Quaternion.identity);
                EmptySound = EmptySoundObj.GetComponent<AudioSource>();
                DontDestroyOnLoad(EmptySound);
                //Reload sound 
                ReloadSoundObj = Instantiate(ReloadSoundPrefab, Vector3.zero, Quaternion.identity);
                ReloadSound = ReloadSoundObj.GetComponent<AudioSource>();
                DontDestroyOnLoad(ReloadSound);
                initialized = true;
                
        }

	}
	
	void Update () {
	}
}
