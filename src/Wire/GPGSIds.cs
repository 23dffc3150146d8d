/*
 * Holds compile-time string constants that callers reference by field name instead of repeating
 * literal identifiers, mostly one per treasure achievement, plus a leaderboard and a package name.
 */
namespace Wire
{
    public static class GPGSIds
    {
		public const string achievement_get_treasure_monya_lisa = "ACHIEVEMENT_ID_MONYA_LISA";
		public const string achievement_get_treasure_crown = "ACHIEVEMENT_ID_CROWN";
		public const string achievement_get_treasure_tsutannyamen = "ACHIEVEMENT_ID_TSUTANNYAMEN";
		/// <summary>
		/// Because these are const fields, their values are copied into any assembly that uses
		/// them, so a changed value only takes effect after those assemblies are rebuilt.
		/// </summary>
		public const string package_name = "com.example.app";
		public const string achievement_get_treasure_candlestick = "ACHIEVEMENT_ID_CANDLESTICK";
		public const string achievement_get_treasure_double_bass = "ACHIEVEMENT_ID_DOUBLE_BASS";
		/// <summary>
		/// The only leaderboard identifier; the other fields are achievements or the package name.
		/// </summary>
		public const string leaderboard_a_place_for_earning_secretsranking = "LEADERBOARD_ID_SECRETS_RANKING";
		public const string achievement_get_treasure_legless_chair = "ACHIEVEMENT_ID_LEGLESS_CHAIR";
		public const string achievement_get_treasure_pepe = "ACHIEVEMENT_ID_PEPE";
		public const string achievement_get_treasure_popo = "ACHIEVEMENT_ID_POPO";
		public const string achievement_get_treasure_trumpet = "ACHIEVEMENT_ID_TRUMPET";
		public const string achievement_get_treasure_piano = "ACHIEVEMENT_ID_PIANO";
	}
}
