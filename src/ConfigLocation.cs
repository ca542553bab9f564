/*
 * Paths for config files, image folders and the record file. Entries starting with '/' act as
 * suffixes, while Ruins and Heads are folder prefixes.
 */
using UnityEngine;

public class ConfigLocation
{
    public static string UnitConfig= "/Unit.xml";
    public static string BulletConfig = "/Bullet.xml";
    public static string MapConfig = "/Map.xml";
    public static string Ruins= "Images/Ruins/";
    public static string AVGConfigs = "/Avgs.xml";
    public static string Heads = "Images/heads/";
    public static string RecordDat = "/record.dat";
}
