/// <summary>
/// One link in a chain of cuts: an id, a beat tag and the following cut.
/// </summary>
public class MusicCut {
    public string id;
    public int beat;
    public MusicCut nextMusicCuts;

    public MusicCut(string id, int beat) {
        this.id = id;
        this.beat = beat;
    }
}
