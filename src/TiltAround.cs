using UnityEngine;
using System.Runtime.InteropServices;

/// <summary>
/// Starts the Dive sensor plugin and, when no gyroscope is reported, turns the camera by
/// accelerometer tilt instead.
/// </summary>
public class TiltAround : MonoBehaviour {

    //import C calls plugin
    [DllImport ("divesensor")]
    private static extern void initialize_sensors();

    [DllImport ("divesensor")]
    private static extern int get_q(ref float q0, ref float q1, ref float q2, ref float q3);

    [DllImport ("divesensor")]
    private static extern int get_m(ref float m0, ref float m1, ref float m2);

    [DllImport ("divesensor")]
    private static extern int get_error(); //return the error code value.

    [DllImport ("divesensor")]
    private static extern void dive_command(string command); //for sending commands

    public float speed = 1.0F;
    Vector3 localEular;
    int is_tablet;
    bool show_gyro_error_message;
    string errormessage; //For futur message.
    static AndroidJavaClass javadivepluginclass; //Dive library Class object.
    static AndroidJavaClass javaunityplayerclass; //Unity Player Class Object.
    static AndroidJavaObject currentactivity; //For function calls on Java Dive activity plugin instance.
    static AndroidJavaObject javadiveplugininstance;

    /// <summary>
    /// Static, so the result of the last sensor check is shared by every instance and scene.
    /// </summary>
    private static bool isGyroFinded = false;
    // Use this for initialization
    void Start () {
        localEular = transform.eulerAngles;
        CheckGyro();


    }

    void CheckGyro() {
        javadivepluginclass = new AndroidJavaClass("com.shoogee.divejava.divejava");
        javaunityplayerclass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        currentactivity = javaunityplayerclass.GetStatic<AndroidJavaObject>("currentActivity");
        javadiveplugininstance = javadivepluginclass.CallStatic<AndroidJavaObject> ("instance");

        // The activity must be handed to the plugin before sensors and Dive are initialized.
        javadiveplugininstance.Call<string>("set_activity", currentactivity); //Pass unity_current_activity as arg.
        initialize_sensors();
        string output = javadiveplugininstance.Call<string>("initializeDive"); //Initialize Dive plugin.
        output = javadiveplugininstance.Call<string>("getDeviceType"); //Read screen type.

        if (output == "Tablet") {
            is_tablet = 1;
            Debug.Log("Dive Unity Tablet Mode activated");
        } else {
            Debug.Log("Dive Phone Mode activated " + output);
        }

        //Default is fullscreen, since it's a VR app we make it fullscreen.

        output = javadiveplugininstance.Call<string>("setFullscreen");
        //Error management section.
        show_gyro_error_message = true;

        Network.logLevel = NetworkLogLevel.Full;
        // Error code 0 means the gyroscope works; 1 means none exists. Any other code leaves the
        // static flag unchanged.
        int c = get_error();
        if (c == 0) {
            errormessage = string.Empty;
            isGyroFinded = true;
            show_gyro_error_message = false;
        } else if (c == 1) {
            isGyroFinded = false;
            show_gyro_error_message = true;
            errormessage = "ERROR: Dive needs a Gyroscope and your telephone has none, we are trying to go to Accelerometer compatibility mode. Dont expect too much.";
        }

        
    }

    void Update () { 
        // Tilt steering only runs when the gyroscope check failed.
        if (!isGyroFinded) {
            RotateCam();
        }
    }

    void RotateCam()
    {
        Vector3 localEular = transform.localEulerAngles;
        // Acceleration y is clamped to -1..0, shifted by 0.5 and scaled by 90, so pitch spans -45
        // to 45 degrees; y = -1 gives -45, y = 0 gives 45.
        float angleX = (Mathf.Clamp(Input.acceleration.y, -1.0f, 0f) + 0.5f) * 90f; //Normalize the accelerometer angles.
        float angleZ = Input.acceleration.x;

        localEular.x = angleX;
        // Sideways tilt adds to yaw every frame, so holding a tilt keeps turning at a frame-rate
        // dependent pace scaled by speed.
        localEular.y = localEular.y + angleZ * speed;
        
        transform.localEulerAngles = localEular;

    }
}
