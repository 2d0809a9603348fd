using System.Text;
using UnityEngine;

public class ChannelNameMetric : BaseMetric
{
    public bool ShowChannelNumber = true;
    public string ChannelNumberFormat = "00";
    public string ChannelNumberSeperator = ". ";
    public bool ShowChannelName = true;
    public string ChannelNameSeperator = " ";
    public string EpisodeNumberPrefix = "";
    public bool ShowEpisodeNumber = true;
    public string EpisodeNumberFormat = "000";
    public string EpisodeNumberSeperator = "/";
    public bool ShowTotalEpisodes = true;
    public bool EpisodesStartFromZero = false;

    FakeTVTuner tuner;

    void Awake()
    {
        tuner = FindObjectOfType<FakeTVTuner>();
        Setup(this);
    }

    public override string UpdateOutput()
    {
        return UpdateOutput(tuner.currentChannel);
    }

    public string UpdateOutput(Channel channel)
    {
        // A missing, static or unplayable channel shows nothing.
        if (channel == null || channel.Static || !channel.Playable)
        {
            Output = "";
            return Output;
        }

        // With the defaults, channel 5 "News" on entry index 2 of 12 gives "05. News 003/012".
        StringBuilder builder = new StringBuilder();
        if (ShowChannelNumber)
        {
            builder.Append(channel.Number.ToString(ChannelNumberFormat));
            builder.Append(ChannelNumberSeperator);
        }
        if (ShowChannelName)
        {
            builder.Append(channel.Name);
            if (ShowEpisodeNumber || ShowTotalEpisodes)
            {
                // The separator follows the name only when an episode part comes after it.
                builder.Append(ChannelNameSeperator);
            }
        }
        if (ShowEpisodeNumber || ShowTotalEpisodes)
        {
            builder.Append(EpisodeNumberPrefix);
        }
        if (ShowEpisodeNumber)
        {
            var cur = channel.CurrentEntryIndex;
            // The index is shown 1-based unless EpisodesStartFromZero is set.
            if (!EpisodesStartFromZero)
                cur++;
            builder.Append(cur.ToString(EpisodeNumberFormat));
            if (ShowTotalEpisodes)
            {
                builder.Append(EpisodeNumberSeperator);
            }
        }
        if (ShowTotalEpisodes)
        {
            // The total uses the same format as the episode number.
            builder.Append(channel.playlist.Count.ToString(EpisodeNumberFormat));
        }
        Output = builder.ToString();
        return Output;
    }

}
