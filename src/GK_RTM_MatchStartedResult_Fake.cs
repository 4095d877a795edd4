/*
 * Result object for a fake real-time match start, carrying the match on success or error data on
 * failure.
 */
using UnityEngine;


public class GK_RTM_MatchStartedResult_Fake : ISN_Result
{
    private GK_RTM_Match_Fake _Match;

    public GK_RTM_MatchStartedResult_Fake(GK_RTM_Match_Fake match) : base(true)
    {
        _Match = match;
    }

    public GK_RTM_MatchStartedResult_Fake(string errorData) : base(errorData)
    {
        
    }

    public GK_RTM_Match_Fake Match
    {
        get { return _Match; }
    }
}
