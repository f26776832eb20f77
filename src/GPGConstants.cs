/// <summary>
/// Holds string identifiers for eight achievements and one leaderboard as compile-time constants.
/// Because they are const, each literal is copied into the code that reads it at compile time, so
/// changing a value means rebuilding every assembly that refers to it, not just this one.
/// </summary>
public static class GPGConstants
{
	public const string achievement_you_are_fashionable = "YOUR_ACHIEVEMENT_ID_YOU_ARE_FASHIONABLE";
	public const string achievement_its_getting_hot = "YOUR_ACHIEVEMENT_ID_ITS_GETTING_HOT";
	public const string achievement_i_am_angry = "YOUR_ACHIEVEMENT_ID_I_AM_ANGRY";
	public const string leaderboard_scores = "YOUR_LEADERBOARD_ID_SCORES";
	public const string achievement_costume_master = "YOUR_ACHIEVEMENT_ID_COSTUME_MASTER";
	public const string achievement_where_is_the_end_of_my_fitness = "YOUR_ACHIEVEMENT_ID_WHERE_IS_THE_END_OF_MY_FITNESS";
	public const string achievement_it_looks_good_in_everything = "YOUR_ACHIEVEMENT_ID_IT_LOOKS_GOOD_IN_EVERYTHING";
	public const string achievement_king_of_smash = "YOUR_ACHIEVEMENT_ID_KING_OF_SMASH";
	public const string achievement_im_getting_excited = "YOUR_ACHIEVEMENT_ID_IM_GETTING_EXCITED";
	
}
