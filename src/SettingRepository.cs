/*
 * Keeps general settings in an XML file in a folder next to the game's data folder. The file has a
 * root named General with one child element per GeneralSetting name. Awake creates the folder and
 * a default file if they are missing, and Load checks again before reading, while Save assumes the
 * file already exists. Values are stored and returned as strings.
 */
using System.Xml.Linq;
using System.IO;
using UnityEngine;

public class SettingRepository : MonoBehaviour
{
    public enum GeneralSetting
    {
        None,
        GazeTraceEnable,
        GazeTraceTime,
        GazeTraceWidth,
        GazeTraceColor,
        GazeView,
        GazeViewImageNumber,
    }

    /// <summary>
    /// Appended to Application.dataPath; the leading "/.." steps up out of the data folder.
    /// </summary>
    const string SavePath = "/../YOUR_RESOURCES/Settings/GeneralSetting.xml";
    const string Player = "General";


    void Awake()
    {
        Check_ExistFile(Application.dataPath + SavePath);
    }

    static void Check_ExistFile(string path)
    {
        // path names the file, so this test passes unless a folder with that name exists.
        // CreateDirectory on the parent folder does nothing when that folder is already there.
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
        }

        if (!File.Exists(path))
        {
            Generation(path);
        }
    }

    public static void Generation(string full_path)
    {

        XDocument xmlDoc;

        var xmlDeclaration = new XDeclaration("1.0", "utf-8", "true");

        // Default values are GazeTraceEnable 0, GazeTraceTime 3, GazeTraceWidth 5, GazeTraceColor
        // 1, GazeView written as the text "false", and GazeViewImageNumber 0.
        xmlDoc = new XDocument(
                                    xmlDeclaration, new XElement(Player,
                                    new XElement(GeneralSetting.GazeTraceEnable.ToString(), 0),
                                    new XElement(GeneralSetting.GazeTraceTime.ToString(), 3),
                                    new XElement(GeneralSetting.GazeTraceWidth.ToString(), 5),
                                    new XElement(GeneralSetting.GazeTraceColor.ToString(), 1),
                                    new XElement(GeneralSetting.GazeView.ToString(), false),
                                    new XElement(GeneralSetting.GazeViewImageNumber.ToString(), 0)));

        xmlDoc.Save(full_path);

    }

    public static void Save(GeneralSetting setting, string to_value)
    {
        var path = Application.dataPath + SavePath;

        
        

        // Loads the root element, so Element searches only its direct children. A missing file
        // throws here, and a missing element throws on .Value.
        var xmlDoc = XElement.Load(path);

        xmlDoc.Element(setting.ToString()).Value = to_value;


        xmlDoc.Save(path);
    }

    public static string Load(GeneralSetting setting)
    {
        var path = Application.dataPath + SavePath;

        Check_ExistFile(path);

        var xmlDoc = XElement.Load(path);

       
        // Returns the raw element text, so callers must parse numbers or booleans themselves.
        return xmlDoc.Element(setting.ToString()).Value;
    }
}
