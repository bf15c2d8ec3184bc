/// <summary>
/// One member per text key; only the member's name is read, through Localize.GetMemberName.
/// </summary>
public class Messages {
    public static string resume, resume_game, paused, oops, ok, yes, no, rate, if_you_like_this_game,
        congratulation, removed_all_ad, restored_all_items, there_was_a_problem_during_purchase,
        there_was_a_problem_during_restore_purchase, there_was_a_problem_connection_to_the_network,
        video_stopped_by_user, video_stopped_by_user_in_incentive_bonus, best, score, shared_title,
        download_this_amazing_game;
}
