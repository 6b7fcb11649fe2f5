// Stand-in for GAF's IGAFMovieClip: the clip as on_stop_play hands it over.
namespace GAF.Core
{
    public interface IGAFMovieClip
    {
        uint getCurrentSequenceIndex();
        string sequenceIndexToName(uint index);
        void setSequence(string sequenceName, bool playImmediately);
    }
}
