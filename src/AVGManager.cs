/*
 * Declares music and sound identifiers and a three-state lifecycle status for managers.
 */
using UnityEngine;


public enum MusicID
{
    /// <summary>
    /// NULL is -1, so the first track below takes 0.
    /// </summary>
    NULL = -1,
    Msc_ending_crash,
    Msc_ending_pojiang_hasen,
    Msc_ending_arrive_quzhou,
    Msc_ending_tokyo_trial,
    Msc_ending_pojiang_sea,
    Msc_ending_escape,
    Msc_ending_sacrifice,
    Msc_MainMenu,
    Msc_StageMusic,
    Msc_StartMusic
}

public enum SoundID
{
    /// <summary>
    /// There is no NULL entry here, so the first sound is 0.
    /// </summary>
    Sd_Boooom,
    Sd_Btn0,
    Sd_BulletHit,
    Sd_Buy,
    Sd_Buy1,
    Sd_EnemyBoom,
    Sd_FlyingBtn,
    Sd_Juerrrrrr,
    Sd_Kaca,
    Sd_Launch,
    Sd_Lose,
    Sd_Plus,
    Sd_Return,
    Sd_Wait,
    Sd_Win,
    Sd_CannonBoom
}

public enum ManagerStatus
{
    Shutdown,
    Initializing,
    Started
}
