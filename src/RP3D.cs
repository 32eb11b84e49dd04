/*
 * Holds shared static game settings and per-stage time tables, and manages the selected car
 * through PlayerPrefs. ChangeCar stores the index under SelectedCar and updates carIndex, which
 * GetCarName uses to build the car object's name. GetDorvotroCar finds that object by name and
 * returns its Car component, or null. GetCarIndex reads the stored value back and treats anything
 * below 1 as 1.
 */
using UnityEngine;

public class RP3D  {

    public const int maxStageChallenge = 8;
    public static bool useOil = false;
    public static bool useHeart = false;
    public static bool showNotice = false;

    public static int[] goldTimes = { 
        300,
        135,
        56,
        150,
        76,
        66,
        100,
        230 
    };

    /// <summary>
    /// Values are in seconds; for example, 2 * 60 + 30 is 150.
    /// </summary>
    public static int[] limitTime = {
        3 * 60,         // 1-1
        3 * 60,         // 2-1
        3 * 60,         // 3-1
        3 * 60,         // 4-1
        3 * 60,         // 5-1
        3 * 60,         // 6-1
        2 * 60 + 30,    // 7-1
        3 * 60,         // 8-1
        2 * 60,         // 1-2
        2 * 60,         // 2-2
        2 * 60 + 30,    // 3-2
        3 * 60,         // 4-2
        3 * 60,         // 5-2
        0 * 60 + 30,    // 6-2
        3 * 60,         // 7-2
        2 * 60,         // 8-2
        2 * 60,         // 9-2
        3 * 60,         // 10-2
        2 * 60,         // 11-2
        3 * 60,         // 12-2
        2 * 60,         // 13-2
        3 * 60,         // 14-2
        2 * 60 + 30,    // 15-2
        3 * 60,         // 16-2
        4 * 60,         // 17-2
        5 * 60,         // 18-2
        3 * 60,         // 19-2
        4 * 60,         // 20-2
        5 * 60,         // 21-2
        4 * 60 };

    /// <summary>
    /// Starts at 1 and changes only through ChangeCar, while GetCarIndex reads PlayerPrefs, so the
    /// two can differ until ChangeCar runs.
    /// </summary>
    private static int carIndex = 1;
    /// <summary>
    /// The screen width, which DorvotroGUI's logo button aligns to.
    /// </summary>
    public static int lcdWidth { get { return Screen.width; } }
    public static int GetCarIndex()
    {
        int ret = PlayerPrefs.GetInt("SelectedCar");
        if( ret < 1) ret = 1;
        return ret;
    }
    public static void ChangeCar( int index )
    {
        PlayerPrefs.SetInt("SelectedCar",index );
        carIndex = index;
    }
    public static string GetCarName()
    {
        return "DorvotroCar" + carIndex;
    }
    void Start() {
    }
    public static void LoadTextures(Texture[] textures, string format, int count)
    {
        for (int i = 0; i < count; i++) {
            // Each resource name is format filled with i, so format "car{0}" with i 2 gives
            // "car2"; textures must have at least count slots.
            textures[i] = (Texture2D)Resources.Load( string.Format(format, i), typeof( Texture2D ) );
        }
    }
    public static Car GetDorvotroCar()
    {
        GameObject obj = GameObject.Find( GetCarName() );

        if( obj == null )
        {
            return null;
        }

        return (Car) obj.GetComponent(typeof(Car));
    }
}
