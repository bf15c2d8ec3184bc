/// <summary>
/// Which video is meant: the revival offer or the bonus.
/// </summary>
public enum VideoType {
    REVIVAL_OFFER,
    BONUS
}
