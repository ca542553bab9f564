/*
 * Keeps two AudioSources that StartUp adds: a looping one for music and one for effects, each
 * loading its clip from Resources as Music/ or Sound/ plus the enum name. Nothing else may be
 * called before StartUp, since both sources are null until then. Turning IsMusic off keeps the
 * clip, so turning it back on plays it again from the start; a sound requested while IsVolume is
 * off is dropped.
 */
using UnityEngine;

/// <summary>
/// 声音管理器：一条循环的背景音乐与一次性的音效，音频从 Resources 按 ID 名加载
/// </summary>
public class SoundManager : MonoBehaviour, IGameInterface
{
    public ManagerStatus Status { get; private set; }
    private AudioSource musicSource;
    private AudioSource soundSource;
    private bool isMusic = true;
    private bool isVolume = true;

    /// <summary>
    /// 音乐开关：关闭时停止，重新打开时继续播放当前音乐
    /// </summary>
    public bool IsMusic
    {
        get { return isMusic; }
        set
        {
            isMusic = value;
            if (!value)
                musicSource.Stop();
            else if (musicSource.clip != null)
                musicSource.Play();
        }
    }

    /// <summary>
    /// 音效开关
    /// </summary>
    public bool IsVolume
    {
        get { return isVolume; }
        set
        {
            isVolume = value;
            if (!value)
                soundSource.Stop();
        }
    }

    public void StartUp()
    {
        musicSource = gameObject.AddComponent<AudioSource>();
        musicSource.loop = true;
        soundSource = gameObject.AddComponent<AudioSource>();
        Status = ManagerStatus.Started;
    }

    public void UpdateData()
    {

    }

    public void PlayMusic(MusicID id)
    {
        musicSource.clip = Resources.Load<AudioClip>("Music/" + id);
        // Play restarts the track from the beginning even when the same id was already playing.
        if (isMusic)
            musicSource.Play();
    }

    public void PlaySound(SoundID id)
    {
        if (!isVolume)
            return;
        soundSource.clip = Resources.Load<AudioClip>("Sound/" + id);
        soundSource.Play();
    }
}
