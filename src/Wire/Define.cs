/*
 * Holds fixed game settings in one static class. These include link and key strings, a tweet kind
 * count, the currency cap of 999999, bonus points per VR stage key, the mission series table,
 * treasure placement ids 0 to 11 mapped to object names, and score thresholds for stage ranks.
 * Static fields initialize in the order written, so vrCompBonus must stay above missionSeriesList,
 * which reads it. The series names come from Util.Localize once, when the class is first used.
 * Each series' last name repeats as the next series' first, and the final series passes an empty
 * string.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Wire
{
    /// <summary>
    /// オンライン情報
    /// </summary>
    public static class Define
    {
        /// <summary>
        /// ぱずくえのショートカットURL.
        /// </summary>
        public const string REDIRECTOR_PAZUKUE_APP_URL = "https://goo.gl/3GIE3u";

        /// <summary>
        /// アプリ内ショートカットURL.
        /// </summary>
        public const string REDIRECTOR_APP_URL = "https://goo.gl/ubwjQd";

        /// <summary>
        /// デバック用の言語情報
        /// </summary>
        public const string DEBUGLANG_KEY = "DEBUGLANG";

        /// <summary>
		/// ローカライズのCSVのキー
		/// </summary>
		public const string CSV_KEY = "twitter:desc";

        /// <summary>
        /// ツイートの画面に渡す補正文字列.
        /// </summary>
        public const string TWITTER_TEXT_KEY = "TWITTER_TEXT_KEY";

        /// <summary>
        /// ツイート用のURL.
        /// </summary>
        public const string TWITTER_TWEET_URL = "http://twitter.com/intent/tweet?text=";

        /// <summary>
        /// ツイートの種類数.
        /// </summary>
        public const int TWITTER_MAX_KIND = 5;

        /// <summary>
        /// ストアへ遷移するURL
        /// </summary>
        public const string STORE_URL = "https://play.google.com/store/apps/details?id=net.obtebex.pazukue";

        /// <summary>
        /// ダイヤの最大数
        /// </summary>
        public const int MAX_CURRENCY = 999999;

        /// <summary>
        /// VR追加クリアすると追加されるストーリーの加算ポイント
        /// </summary>
        public static readonly Dictionary<string, int> vrCompBonus = new Dictionary<string, int>()
        {
            { "home:VRStageName00", 15000 },
            { "home:VRStageName01", 25000 },
            { "home:VRStageName02", 40000 },
            { "home:VRStageName03", 55000 },
            { "home:VRStageName04", 70000 },
        };

        /// <summary>
        /// ミッションシリーズのリスト
        /// </summary>
        public static readonly List<MissionSeries> missionSeriesList = new List<MissionSeries>()
        {
            new MissionSeries( 0, "0,1,2,3,4,5"                 , vrCompBonus[ "home:VRStageName00" ], Util.Localize( "home:VRSeries00" ), Util.Localize( "home:VRSeries01" ) ),
            new MissionSeries( 1, "6,7,8,9,10"                  , vrCompBonus[ "home:VRStageName01" ], Util.Localize( "home:VRSeries01" ), Util.Localize( "home:VRSeries02" ) ),
            new MissionSeries( 2, "11,12,13,14,15,16,17,18"     , vrCompBonus[ "home:VRStageName02" ], Util.Localize( "home:VRSeries02" ), Util.Localize( "home:VRSeries03" ) ),
            new MissionSeries( 3, "19,20,21,22"                 , vrCompBonus[ "home:VRStageName03" ], Util.Localize( "home:VRSeries03" ), Util.Localize( "home:VRSeries04" ) ),
            new MissionSeries( 4, "23,24"                       , vrCompBonus[ "home:VRStageName04" ], Util.Localize( "home:VRSeries04" ), string.Empty ),
        };

        /// <summary>
        /// お宝配置場所idと配置オブジェクト名の辞書　お宝配置場所は0~11なので12で調整範囲でなくす
        /// </summary>
        public static readonly Dictionary<int, string> treasureDic = new Dictionary<int, string>()
        {
            { 0 , "FishFigure"         },
            { 1 , "BlackCatPosition"   },
            { 2 , "WhiteCatPosition"   },
            { 3 , "GrandPiano"         },
            { 4 , "TutanNyamen"        },
            { 5 , "Monyariza"          },
            { 6 , "Trumpet"            },
            { 7 , "CandleStand"        },
            { 8 , "Contrabass"         },
            { 9 , "Crown"              },
            { 10, "Chair"              },
            { 11, "Pino"               },
        };

        /// <summary>
        /// スコアによるステージランクの基準値
        /// rankingStageRankCriteria[0]:このスコア未満はSTAGE_RANK_NONE、[1]:○ランク、[2]:●ランク、[3]:%ランク
        /// </summary>
        public static readonly int[] rankingStageRankCriteria;

        /// <summary>
        /// ツイートのURLを取得.
        /// </summary>
        /// <value>The get app UR.</value>
        public static string GetAppURL
        {
            get
            {
                // Returns the in-app shortcut constant, not the store link.
                return REDIRECTOR_APP_URL;
            }
        }

        /// <summary>
        /// Runs once, after all the static field initializers above, and fills
        /// rankingStageRankCriteria with the ascending thresholds 0, 2000, 2500 and 3000, one per
        /// level named in its summary. For example, a score of 2700 is at or above index 2 but
        /// below index 3.
        /// </summary>
        static Define()
        {
            // スコアによるステージランクの基準値 : rankingStageRankCriteria[0]:このスコア未満はSTAGE_RANK_NONE、[1]:○ランク、[2]:●ランク、[3]:%ランクになるポイント
            rankingStageRankCriteria = new int[] { 0, 2000, 2500, 3000 };
        }
    }
}
