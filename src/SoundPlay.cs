/*
 * Tracks sound names in the playing list along with one current music name; Play and Stop only
 * edit this bookkeeping. GetSoundFile maps a sound name to its audio-table resource and falls back
 * to the name itself.
 */
using System.Collections.Generic;

/// <summary>
/// 声音：按名字从audio表找资源来播放，记下正在播放的声音（声音本身不输出）
/// </summary>
public static class SoundPlay
{
    public enum SoundPlayMode
    {
        IMMEDIATELY,
        INTERRUPT,
        QUEUE,
    }

    public static List<string> playing = new List<string>();
    static string music;

    public static string GetSoundFile(string name)
    {
        IRow row = GameConfig_audio.instance == null ? null : GameConfig_audio.instance.FindByKey("name", name);
        return row == null ? name : row.Query<string>("resource");
    }

    // isMusic：背景音乐只有一首；INTERRUPT打断正在播放的音效
    public static void Play(string file, bool loop = false, bool isMusic = false, SoundPlayMode mode = SoundPlayMode.IMMEDIATELY)
    {
        if (isMusic)
        {
            // A new music track replaces the previous music entry in playing.
            if (music != null) playing.Remove(music);
            music = file;
        }
        else if (mode == SoundPlayMode.INTERRUPT)
        {
            // INTERRUPT drops every entry except the current music.
            playing.RemoveAll(s => s != music);
        }
        // Duplicates are kept: a file played twice appears twice, and Stop(file) removes only one
        // entry.
        playing.Add(file);
    }

    public static void Stop(bool fade = false)
    {
        playing.Clear();
        music = null;
    }

    public static void Stop(string file, bool fade = false)
    {
        playing.Remove(file);
        if (music == file) music = null;
    }

    public static void StopByType(string name, bool fade = false)
    {
        Stop(GetSoundFile(name), fade);
    }
}
