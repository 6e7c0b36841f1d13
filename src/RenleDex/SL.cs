/*
 * Gives callers static access to translated UI text from the I2 Localization LocalizationManager,
 * rather than passing term keys around as loose strings. Every text property goes through the
 * one-argument Get. That overload looks the term up with right-to-left handling taken from the
 * current language, then turns literal backslash-n sequences into real line breaks. Most terms
 * come as a pair: a property returning the translation and a companion ending in _term returning
 * the raw key, both carrying the same literal. Nothing is cached, so each read is a new lookup
 * against the language active at that moment.
 */
using UnityEngine;
using I2.Loc;

namespace RenleDex
{
    /// <summary>
    /// Static only and holding no fields, so it keeps no state of its own. Language choice lives
    /// entirely in LocalizationManager, and switching language there changes what every member here
    /// returns on its next read.
    /// </summary>
    public static class SL
    {
        /// <summary>
        /// Every text property below calls this overload. It takes RTL handling from
        /// LocalizationManager.IsRight2Left, passes 0 as the maximum line length and false for
        /// ignoring numbers, then expands escaped newlines. Callers who need other RTL settings or
        /// the raw text must use the longer overloads, which skip the newline step.
        /// </summary>
        public static string Get(string Term)
        {
            // For example, with a right-to-left language active, Get("GAME_PAUSED") becomes
            // GetTermTranslation("GAME_PAUSED", true, 0, false). With a left-to-right language the
            // second argument is false instead.
            var translation = LocalizationManager.GetTermTranslation(Term, LocalizationManager.IsRight2Left, 0, false);
            
            // The null test comes first because calling Contains on a null result would throw. A
            // null translation skips the block and is handed back as null. The pattern is a
            // verbatim string, so it matches the two characters backslash and n, not an actual
            // newline.
            if (translation != null && translation.Contains(@"\n"))
            {
                // A stored value that reads Tap to, backslash, n, jump comes back as Tap to, a
                // real line break, then jump. Replace changes every occurrence in the string, not
                // only the first, so a three-line entry with two escapes gets both breaks.
                translation = translation.Replace(@"\n", "\n");
            }

            // Gives back the expanded text, the translation unchanged when no escape was present,
            // or null when the lookup produced null. Callers that assign this straight to a label
            // should be ready for the null case.
            return translation;
        }

        /// <summary>
        /// Lets the caller decide FixForRTL instead of following the current language, while line
        /// length stays at 0 and numbers are not ignored. Unlike the one-argument form, this result
        /// is not scanned for backslash-n, so escaped newlines stay as two visible characters.
        /// </summary>
        public static string Get(string Term, bool FixForRTL)
        {
            // Passes the caller's flag through unchanged. Passing LocalizationManager.IsRight2Left
            // here reproduces the lookup of the one-argument Get, but without its newline
            // expansion.
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, 0, false);
        }

        /// <summary>
        /// Adds control over the maximum line length used when right-to-left text is processed.
        /// Passing 0 matches what the shorter overloads send. The newline expansion is absent here
        /// as well.
        /// </summary>
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, false);
        }

        /// <summary>
        /// Full pass-through: all four arguments reach GetTermTranslation as given, and the result,
        /// null included, returns without any post-processing. This is the only overload that lets
        /// ignoreNumbers be true.
        /// </summary>
        public static string Get(string Term, bool FixForRTL, int maxLineLengthForRTL, bool ignoreNumbers)
        {
            return LocalizationManager.GetTermTranslation(Term, FixForRTL, maxLineLengthForRTL, ignoreNumbers);
        }


        /// <summary>
        /// Each text property calls the one-argument Get on every read, so it reflects the current
        /// language and direction at that moment. A caller that stores the returned string keeps
        /// the old language after a switch until it reads the property again.
        /// </summary>
        public static string APPIRATER_LATER
        {
            get
            {
                return Get("APPIRATER_LATER");
            }

        }
        /// <summary>
        /// Members ending in _term return the bare key without any lookup, for code that needs the
        /// identifier rather than the translated text. The literal must stay identical to the one
        /// inside the matching text property; if the two differ, they address different table
        /// entries.
        /// </summary>
        public static string APPIRATER_LATER_term
        {
            get
            {
                return "APPIRATER_LATER";
            }

        }

        /// <summary>
        /// The key is passed exactly as written, so the entry in the localization source must carry
        /// this same spelling. A missing or misspelt entry surfaces only at run time as whatever
        /// the lookup returns, because nothing here checks the key.
        /// </summary>
        public static string APPIRATER_MESSAGE
        {
            get
            {
                return Get("APPIRATER_MESSAGE");
            }

        }
        public static string APPIRATER_MESSAGE_term
        {
            get
            {
                return "APPIRATER_MESSAGE";
            }

        }

        /// <summary>
        /// APPIRATER_YES, APPIRATER_NO and APPIRATER_LATER are independent terms. Nothing here
        /// groups them, so each label costs its own lookup when read.
        /// </summary>
        public static string APPIRATER_NO
        {
            get
            {
                return Get("APPIRATER_NO");
            }

        }
        public static string APPIRATER_NO_term
        {
            get
            {
                return "APPIRATER_NO";
            }

        }

        /// <summary>
        /// Title and message are separate reads, so when the language changes between the two reads
        /// they can come from different languages. Reading both together keeps them consistent.
        /// </summary>
        public static string APPIRATER_TITLE
        {
            get
            {
                return Get("APPIRATER_TITLE");
            }

        }
        public static string APPIRATER_TITLE_term
        {
            get
            {
                return "APPIRATER_TITLE";
            }

        }

        public static string APPIRATER_YES
        {
            get
            {
                return Get("APPIRATER_YES");
            }

        }
        public static string APPIRATER_YES_term
        {
            get
            {
                return "APPIRATER_YES";
            }

        }

        /// <summary>
        /// The COMMON_ group follows the same pattern: text property and _term companion share one
        /// literal, and the property name equals the key.
        /// </summary>
        public static string COMMON_ABOUT
        {
            get
            {
                return Get("COMMON_ABOUT");
            }

        }
        public static string COMMON_ABOUT_term
        {
            get
            {
                return "COMMON_ABOUT";
            }

        }

        public static string COMMON_BUY
        {
            get
            {
                return Get("COMMON_BUY");
            }

        }
        public static string COMMON_BUY_term
        {
            get
            {
                return "COMMON_BUY";
            }

        }

        /// <summary>
        /// Repeated reads are not free: each one makes a new GetTermTranslation call and, when
        /// escapes are present, builds a new string. Code that shows this label every frame repeats
        /// that work each time.
        /// </summary>
        public static string COMMON_CANCEL
        {
            get
            {
                return Get("COMMON_CANCEL");
            }

        }
        public static string COMMON_CANCEL_term
        {
            get
            {
                return "COMMON_CANCEL";
            }

        }

        /// <summary>
        /// Here the key contains a space (COMMON_MORE GAMES) while the property name uses an
        /// underscore. The property name is therefore not the key, and building the key from the
        /// member name would look up the wrong term.
        /// </summary>
        public static string COMMON_MORE_GAMES
        {
            get
            {
                return Get("COMMON_MORE GAMES");
            }

        }
        public static string COMMON_MORE_GAMES_term
        {
            get
            {
                // Returns the key with its space, so comparing it with the underscored member name
                // or with a string built from it will not match.
                return "COMMON_MORE GAMES";
            }

        }

        public static string COMMON_NO
        {
            get
            {
                return Get("COMMON_NO");
            }

        }
        public static string COMMON_NO_term
        {
            get
            {
                return "COMMON_NO";
            }

        }

        /// <summary>
        /// A plain acknowledgement label read through the same path as every other term. Its
        /// right-to-left handling follows the active language, not any per-call choice.
        /// </summary>
        public static string COMMON_OK
        {
            get
            {
                return Get("COMMON_OK");
            }

        }
        public static string COMMON_OK_term
        {
            get
            {
                return "COMMON_OK";
            }

        }

        public static string COMMON_OPTIONS
        {
            get
            {
                return Get("COMMON_OPTIONS");
            }

        }
        public static string COMMON_OPTIONS_term
        {
            get
            {
                return "COMMON_OPTIONS";
            }

        }

        public static string COMMON_PLAY
        {
            get
            {
                return Get("COMMON_PLAY");
            }

        }
        public static string COMMON_PLAY_term
        {
            get
            {
                return "COMMON_PLAY";
            }

        }

        public static string COMMON_STORE
        {
            get
            {
                return Get("COMMON_STORE");
            }

        }
        public static string COMMON_STORE_term
        {
            get
            {
                return "COMMON_STORE";
            }

        }

        public static string COMMON_YES
        {
            get
            {
                return Get("COMMON_YES");
            }

        }
        public static string COMMON_YES_term
        {
            get
            {
                return "COMMON_YES";
            }

        }

        /// <summary>
        /// CREATED_FOR_DEMO and NA_DEMO are separate terms. This class applies no condition around
        /// them; whether either is shown is decided by the caller.
        /// </summary>
        public static string CREATED_FOR_DEMO
        {
            get
            {
                return Get("CREATED_FOR_DEMO");
            }

        }
        public static string CREATED_FOR_DEMO_term
        {
            get
            {
                return "CREATED_FOR_DEMO";
            }

        }

        public static string EVERPLAY_WATCH_SHARE
        {
            get
            {
                return Get("EVERPLAY_WATCH_SHARE");
            }

        }
        public static string EVERPLAY_WATCH_SHARE_term
        {
            get
            {
                return "EVERPLAY_WATCH_SHARE";
            }

        }

        /// <summary>
        /// Returned as text like every other term. This class does no parsing, so turning it into a
        /// number and coping with a null or non-numeric value are left to the caller.
        /// </summary>
        public static string EVERPLAY_WATCH_SHARE_MULT
        {
            get
            {
                return Get("EVERPLAY_WATCH_SHARE_MULT");
            }

        }
        public static string EVERPLAY_WATCH_SHARE_MULT_term
        {
            get
            {
                return "EVERPLAY_WATCH_SHARE_MULT";
            }

        }

        /// <summary>
        /// Looked up by key alone. This class attaches no colour or style information; the word
        /// yellow is part of the key string and nothing more.
        /// </summary>
        public static string FREE_FINALE_YELLOW_TEXT
        {
            get
            {
                return Get("FREE_FINALE_YELLOW_TEXT");
            }

        }
        public static string FREE_FINALE_YELLOW_TEXT_term
        {
            get
            {
                return "FREE_FINALE_YELLOW_TEXT";
            }

        }

        /// <summary>
        /// GAME_BEST_SCORE and GAME_HIGH_SCORE are distinct keys with distinct entries. Swapping
        /// one for the other changes which translation is shown even when both read alike in a
        /// given language.
        /// </summary>
        public static string GAME_BEST_SCORE
        {
            get
            {
                return Get("GAME_BEST_SCORE");
            }

        }
        public static string GAME_BEST_SCORE_term
        {
            get
            {
                return "GAME_BEST_SCORE";
            }

        }

        public static string GAME_END_CHEESE
        {
            get
            {
                return Get("GAME_END_CHEESE");
            }

        }
        public static string GAME_END_CHEESE_term
        {
            get
            {
                return "GAME_END_CHEESE";
            }

        }

        /// <summary>
        /// End-of-game labels return only their own text. Any score, time or jump count displayed
        /// beside them has to be joined on by the caller. A right-to-left adjustment made by Get
        /// covers this fragment, not the joined result.
        /// </summary>
        public static string GAME_END_JUMP
        {
            get
            {
                return Get("GAME_END_JUMP");
            }

        }
        public static string GAME_END_JUMP_term
        {
            get
            {
                return "GAME_END_JUMP";
            }

        }

        /// <summary>
        /// One of four count-specific terms, from ZERO to THREE. SL offers nothing that picks among
        /// them from a number, so the caller chooses, and a count above three has no matching term
        /// here.
        /// </summary>
        public static string GAME_END_ONE_CHEESE
        {
            get
            {
                return Get("GAME_END_ONE_CHEESE");
            }

        }
        public static string GAME_END_ONE_CHEESE_term
        {
            get
            {
                return "GAME_END_ONE_CHEESE";
            }

        }

        public static string GAME_END_SCORE
        {
            get
            {
                return Get("GAME_END_SCORE");
            }

        }
        public static string GAME_END_SCORE_term
        {
            get
            {
                return "GAME_END_SCORE";
            }

        }

        public static string GAME_END_THREE_CHEESE
        {
            get
            {
                return Get("GAME_END_THREE_CHEESE");
            }

        }
        public static string GAME_END_THREE_CHEESE_term
        {
            get
            {
                return "GAME_END_THREE_CHEESE";
            }

        }

        public static string GAME_END_TIME
        {
            get
            {
                return Get("GAME_END_TIME");
            }

        }
        public static string GAME_END_TIME_term
        {
            get
            {
                return "GAME_END_TIME";
            }

        }

        public static string GAME_END_TWO_CHEESE
        {
            get
            {
                return Get("GAME_END_TWO_CHEESE");
            }

        }
        public static string GAME_END_TWO_CHEESE_term
        {
            get
            {
                return "GAME_END_TWO_CHEESE";
            }

        }

        /// <summary>
        /// The zero case has its own entry rather than reusing a plural form, so each of the four
        /// counts can read differently in every language.
        /// </summary>
        public static string GAME_END_ZERO_CHEESE
        {
            get
            {
                return Get("GAME_END_ZERO_CHEESE");
            }

        }
        public static string GAME_END_ZERO_CHEESE_term
        {
            get
            {
                return "GAME_END_ZERO_CHEESE";
            }

        }

        public static string GAME_HIGH_SCORE
        {
            get
            {
                return Get("GAME_HIGH_SCORE");
            }

        }
        public static string GAME_HIGH_SCORE_term
        {
            get
            {
                return "GAME_HIGH_SCORE";
            }

        }

        /// <summary>
        /// Returned alone, without a level number. Appending or inserting the number is the
        /// caller's job, and the order may need to differ for right-to-left languages.
        /// </summary>
        public static string GAME_LEVEL
        {
            get
            {
                return Get("GAME_LEVEL");
            }

        }
        public static string GAME_LEVEL_term
        {
            get
            {
                return "GAME_LEVEL";
            }

        }

        /// <summary>
        /// A short label with no escapes expected still passes through the Contains check in Get.
        /// That check finds nothing and returns the translation unchanged.
        /// </summary>
        public static string GAME_PAUSED
        {
            get
            {
                return Get("GAME_PAUSED");
            }

        }
        public static string GAME_PAUSED_term
        {
            get
            {
                return "GAME_PAUSED";
            }

        }

        /// <summary>
        /// The numbered _1 and _2 terms are separate entries; nothing here joins them. Each also
        /// goes through the newline expansion, so either part may itself span lines.
        /// </summary>
        public static string GAME_TAP_TO_JUMP_1
        {
            get
            {
                return Get("GAME_TAP_TO_JUMP_1");
            }

        }
        public static string GAME_TAP_TO_JUMP_1_term
        {
            get
            {
                return "GAME_TAP_TO_JUMP_1";
            }

        }

        public static string GAME_TAP_TO_JUMP_2
        {
            get
            {
                return Get("GAME_TAP_TO_JUMP_2");
            }

        }
        public static string GAME_TAP_TO_JUMP_2_term
        {
            get
            {
                return "GAME_TAP_TO_JUMP_2";
            }

        }

        public static string GAME_TAP_TO_START_1
        {
            get
            {
                return Get("GAME_TAP_TO_START_1");
            }

        }
        public static string GAME_TAP_TO_START_1_term
        {
            get
            {
                return "GAME_TAP_TO_START_1";
            }

        }

        public static string GAME_TAP_TO_START_2
        {
            get
            {
                return Get("GAME_TAP_TO_START_2");
            }

        }
        public static string GAME_TAP_TO_START_2_term
        {
            get
            {
                return "GAME_TAP_TO_START_2";
            }

        }

        /// <summary>
        /// Same two-part structure as the tap prompts above. Each part is a separate lookup, so a
        /// language can split or weight the two halves differently.
        /// </summary>
        public static string GAME_TOUCH_TO_GO_FAST_1
        {
            get
            {
                return Get("GAME_TOUCH_TO_GO_FAST_1");
            }

        }
        public static string GAME_TOUCH_TO_GO_FAST_1_term
        {
            get
            {
                return "GAME_TOUCH_TO_GO_FAST_1";
            }

        }

        public static string GAME_TOUCH_TO_GO_FAST_2
        {
            get
            {
                return Get("GAME_TOUCH_TO_GO_FAST_2");
            }

        }
        public static string GAME_TOUCH_TO_GO_FAST_2_term
        {
            get
            {
                return "GAME_TOUCH_TO_GO_FAST_2";
            }

        }

        /// <summary>
        /// ONE_LINE and TWO_LINES are distinct terms, one for each layout. The newline expansion in
        /// Get applies to both, so an escape stored in either entry still becomes a real break.
        /// </summary>
        public static string GET_FULL_VERSION_ONE_LINE
        {
            get
            {
                return Get("GET_FULL_VERSION_ONE_LINE");
            }

        }
        public static string GET_FULL_VERSION_ONE_LINE_term
        {
            get
            {
                return "GET_FULL_VERSION_ONE_LINE";
            }

        }

        /// <summary>
        /// The key names a scale, yet the value comes back as a string. No conversion, range check
        /// or default happens in this class.
        /// </summary>
        public static string GET_FULL_VERSION_SCALE_MULTIPLIER
        {
            get
            {
                return Get("GET_FULL_VERSION_SCALE_MULTIPLIER");
            }

        }
        public static string GET_FULL_VERSION_SCALE_MULTIPLIER_term
        {
            get
            {
                return "GET_FULL_VERSION_SCALE_MULTIPLIER";
            }

        }

        public static string GET_FULL_VERSION_TWO_LINES
        {
            get
            {
                return Get("GET_FULL_VERSION_TWO_LINES");
            }

        }
        public static string GET_FULL_VERSION_TWO_LINES_term
        {
            get
            {
                return "GET_FULL_VERSION_TWO_LINES";
            }

        }

        /// <summary>
        /// No platform or availability check happens here. The text is returned regardless of
        /// whether the feature it labels can be used on the current device.
        /// </summary>
        public static string ICLOUD_KEEP_SYNC_DESC
        {
            get
            {
                return Get("ICLOUD_KEEP_SYNC_DESC");
            }

        }
        public static string ICLOUD_KEEP_SYNC_DESC_term
        {
            get
            {
                return "ICLOUD_KEEP_SYNC_DESC";
            }

        }

        public static string ICLOUD_KEEP_SYNC_TITLE
        {
            get
            {
                return Get("ICLOUD_KEEP_SYNC_TITLE");
            }

        }
        public static string ICLOUD_KEEP_SYNC_TITLE_term
        {
            get
            {
                return "ICLOUD_KEEP_SYNC_TITLE";
            }

        }

        /// <summary>
        /// Returned as a standalone fragment. Whatever it is attached to is combined outside this
        /// class, after any right-to-left adjustment has already been made to this piece alone.
        /// </summary>
        public static string LEVELS_AS_SUFFIX
        {
            get
            {
                return Get("LEVELS_AS_SUFFIX");
            }

        }
        public static string LEVELS_AS_SUFFIX_term
        {
            get
            {
                return "LEVELS_AS_SUFFIX";
            }

        }

        /// <summary>
        /// LEVELS_CASUAL and LEVELS_PUZZLE are parallel mode labels read independently. Adding
        /// another mode needs both a property pair here and an entry with the same key in the
        /// localization source.
        /// </summary>
        public static string LEVELS_CASUAL
        {
            get
            {
                return Get("LEVELS_CASUAL");
            }

        }
        public static string LEVELS_CASUAL_term
        {
            get
            {
                return "LEVELS_CASUAL";
            }

        }

        public static string LEVELS_COMING_SOON
        {
            get
            {
                return Get("LEVELS_COMING_SOON");
            }

        }
        public static string LEVELS_COMING_SOON_term
        {
            get
            {
                return "LEVELS_COMING_SOON";
            }

        }

        public static string LEVELS_CONGRATULATIONS
        {
            get
            {
                return Get("LEVELS_CONGRATULATIONS");
            }

        }
        public static string LEVELS_CONGRATULATIONS_term
        {
            get
            {
                return "LEVELS_CONGRATULATIONS";
            }

        }

        public static string LEVELS_FINISHED_ALL
        {
            get
            {
                return Get("LEVELS_FINISHED_ALL");
            }

        }
        public static string LEVELS_FINISHED_ALL_term
        {
            get
            {
                return "LEVELS_FINISHED_ALL";
            }

        }

        public static string LEVELS_GOLDEN_GATE
        {
            get
            {
                return Get("LEVELS_GOLDEN_GATE");
            }

        }
        public static string LEVELS_GOLDEN_GATE_term
        {
            get
            {
                return "LEVELS_GOLDEN_GATE";
            }

        }

        public static string LEVELS_NEW_LEVELS
        {
            get
            {
                return Get("LEVELS_NEW_LEVELS");
            }

        }
        public static string LEVELS_NEW_LEVELS_term
        {
            get
            {
                return "LEVELS_NEW_LEVELS";
            }

        }

        /// <summary>
        /// Another term whose value reads as a scale setting but is handled purely as text. A
        /// caller that parses it should treat a null or malformed result as possible.
        /// </summary>
        public static string LEVELS_NEW_LEVELS_SCALE
        {
            get
            {
                return Get("LEVELS_NEW_LEVELS_SCALE");
            }

        }
        public static string LEVELS_NEW_LEVELS_SCALE_term
        {
            get
            {
                return "LEVELS_NEW_LEVELS_SCALE";
            }

        }

        public static string LEVELS_PUZZLE
        {
            get
            {
                return Get("LEVELS_PUZZLE");
            }

        }
        public static string LEVELS_PUZZLE_term
        {
            get
            {
                return "LEVELS_PUZZLE";
            }

        }

        /// <summary>
        /// The key is long and compound, but the rule is unchanged: the literal here and in its
        /// _term companion must match the table entry character for character.
        /// </summary>
        public static string LEVELS_PUZZLE_COMPLETE_CASUAL
        {
            get
            {
                return Get("LEVELS_PUZZLE_COMPLETE_CASUAL");
            }

        }
        public static string LEVELS_PUZZLE_COMPLETE_CASUAL_term
        {
            get
            {
                return "LEVELS_PUZZLE_COMPLETE_CASUAL";
            }

        }

        public static string LEVELS_PUZZLE_LIMITED_JUMPS
        {
            get
            {
                return Get("LEVELS_PUZZLE_LIMITED_JUMPS");
            }

        }
        public static string LEVELS_PUZZLE_LIMITED_JUMPS_term
        {
            get
            {
                return "LEVELS_PUZZLE_LIMITED_JUMPS";
            }

        }

        public static string LEVELS_PUZZLE_SCALE
        {
            get
            {
                return Get("LEVELS_PUZZLE_SCALE");
            }

        }
        public static string LEVELS_PUZZLE_SCALE_term
        {
            get
            {
                return "LEVELS_PUZZLE_SCALE";
            }

        }

        /// <summary>
        /// Paired with LEVELS_PUZZLE_UNLOCKED_SCALE below, which is a separate key. Editing one
        /// entry leaves the other untouched.
        /// </summary>
        public static string LEVELS_PUZZLE_UNLOCKED
        {
            get
            {
                return Get("LEVELS_PUZZLE_UNLOCKED");
            }

        }
        public static string LEVELS_PUZZLE_UNLOCKED_term
        {
            get
            {
                return "LEVELS_PUZZLE_UNLOCKED";
            }

        }

        public static string LEVELS_PUZZLE_UNLOCKED_SCALE
        {
            get
            {
                return Get("LEVELS_PUZZLE_UNLOCKED_SCALE");
            }

        }
        public static string LEVELS_PUZZLE_UNLOCKED_SCALE_term
        {
            get
            {
                return "LEVELS_PUZZLE_UNLOCKED_SCALE";
            }

        }

        public static string LEVELS_STAY_TUNED
        {
            get
            {
                return Get("LEVELS_STAY_TUNED");
            }

        }
        public static string LEVELS_STAY_TUNED_term
        {
            get
            {
                return "LEVELS_STAY_TUNED";
            }

        }

        public static string LEVELS_THINK_TWICE
        {
            get
            {
                return Get("LEVELS_THINK_TWICE");
            }

        }
        public static string LEVELS_THINK_TWICE_term
        {
            get
            {
                return "LEVELS_THINK_TWICE";
            }

        }

        public static string LEVELS_TRY_PUZZLE
        {
            get
            {
                return Get("LEVELS_TRY_PUZZLE");
            }

        }
        public static string LEVELS_TRY_PUZZLE_term
        {
            get
            {
                return "LEVELS_TRY_PUZZLE";
            }

        }

        public static string LEVELS_TRY_THREE
        {
            get
            {
                return Get("LEVELS_TRY_THREE");
            }

        }
        public static string LEVELS_TRY_THREE_term
        {
            get
            {
                return "LEVELS_TRY_THREE";
            }

        }

        /// <summary>
        /// Shares no entry with CREATED_FOR_DEMO even though both concern a demo. Translators
        /// maintain each key on its own.
        /// </summary>
        public static string NA_DEMO
        {
            get
            {
                return Get("NA_DEMO");
            }

        }
        public static string NA_DEMO_term
        {
            get
            {
                return "NA_DEMO";
            }

        }

        /// <summary>
        /// Three numbered notification terms, each a separate lookup. Choosing which one to use,
        /// for example in rotation, is not done here.
        /// </summary>
        public static string NOTIFICATION_TEXT_1
        {
            get
            {
                return Get("NOTIFICATION_TEXT_1");
            }

        }
        public static string NOTIFICATION_TEXT_1_term
        {
            get
            {
                return "NOTIFICATION_TEXT_1";
            }

        }

        public static string NOTIFICATION_TEXT_2
        {
            get
            {
                return Get("NOTIFICATION_TEXT_2");
            }

        }
        public static string NOTIFICATION_TEXT_2_term
        {
            get
            {
                return "NOTIFICATION_TEXT_2";
            }

        }

        /// <summary>
        /// Reading this property returns the current language's text at the moment of the call.
        /// Text captured earlier for later use keeps the language that was active when it was read.
        /// </summary>
        public static string NOTIFICATION_TEXT_3
        {
            get
            {
                return Get("NOTIFICATION_TEXT_3");
            }

        }
        public static string NOTIFICATION_TEXT_3_term
        {
            get
            {
                return "NOTIFICATION_TEXT_3";
            }

        }

        /// <summary>
        /// Only the label text lives here. No account name or address is attached by this class.
        /// </summary>
        public static string ON_TWITTER
        {
            get
            {
                return Get("ON_TWITTER");
            }

        }
        public static string ON_TWITTER_term
        {
            get
            {
                return "ON_TWITTER";
            }

        }

        public static string OPTIONS_CONTACT_US
        {
            get
            {
                return Get("OPTIONS_CONTACT_US");
            }

        }
        public static string OPTIONS_CONTACT_US_term
        {
            get
            {
                return "OPTIONS_CONTACT_US";
            }

        }

        public static string OPTIONS_GAME_PROGRESS
        {
            get
            {
                return Get("OPTIONS_GAME_PROGRESS");
            }

        }
        public static string OPTIONS_GAME_PROGRESS_term
        {
            get
            {
                return "OPTIONS_GAME_PROGRESS";
            }

        }

        /// <summary>
        /// Enable and disable terms come in pairs, each with a _DESC companion. All four are
        /// independent keys; the caller picks the one matching the current setting.
        /// </summary>
        public static string OPTIONS_ICLOUD_DISABLE
        {
            get
            {
                return Get("OPTIONS_ICLOUD_DISABLE");
            }

        }
        public static string OPTIONS_ICLOUD_DISABLE_term
        {
            get
            {
                return "OPTIONS_ICLOUD_DISABLE";
            }

        }

        public static string OPTIONS_ICLOUD_DISABLE_DESC
        {
            get
            {
                return Get("OPTIONS_ICLOUD_DISABLE_DESC");
            }

        }
        public static string OPTIONS_ICLOUD_DISABLE_DESC_term
        {
            get
            {
                return "OPTIONS_ICLOUD_DISABLE_DESC";
            }

        }

        public static string OPTIONS_ICLOUD_ENABLE
        {
            get
            {
                return Get("OPTIONS_ICLOUD_ENABLE");
            }

        }
        public static string OPTIONS_ICLOUD_ENABLE_term
        {
            get
            {
                return "OPTIONS_ICLOUD_ENABLE";
            }

        }

        public static string OPTIONS_ICLOUD_ENABLE_DESC
        {
            get
            {
                return Get("OPTIONS_ICLOUD_ENABLE_DESC");
            }

        }
        public static string OPTIONS_ICLOUD_ENABLE_DESC_term
        {
            get
            {
                return "OPTIONS_ICLOUD_ENABLE_DESC";
            }

        }

        /// <summary>
        /// ON and OFF are separate terms rather than one term with a parameter. Flipping a toggle
        /// means reading the other property, not changing this one.
        /// </summary>
        public static string OPTIONS_ICLOUD_OFF
        {
            get
            {
                return Get("OPTIONS_ICLOUD_OFF");
            }

        }
        public static string OPTIONS_ICLOUD_OFF_term
        {
            get
            {
                return "OPTIONS_ICLOUD_OFF";
            }

        }

        public static string OPTIONS_ICLOUD_ON
        {
            get
            {
                return Get("OPTIONS_ICLOUD_ON");
            }

        }
        public static string OPTIONS_ICLOUD_ON_term
        {
            get
            {
                return "OPTIONS_ICLOUD_ON";
            }

        }

        /// <summary>
        /// The unavailable label and its _DESC text are read separately. If the language changes
        /// between the two reads, they can disagree until both are read again.
        /// </summary>
        public static string OPTIONS_ICLOUD_UNAVAILABLE
        {
            get
            {
                return Get("OPTIONS_ICLOUD_UNAVAILABLE");
            }

        }
        public static string OPTIONS_ICLOUD_UNAVAILABLE_term
        {
            get
            {
                return "OPTIONS_ICLOUD_UNAVAILABLE";
            }

        }

        public static string OPTIONS_ICLOUD_UNAVAILABLE_DESC
        {
            get
            {
                return Get("OPTIONS_ICLOUD_UNAVAILABLE_DESC");
            }

        }
        public static string OPTIONS_ICLOUD_UNAVAILABLE_DESC_term
        {
            get
            {
                return "OPTIONS_ICLOUD_UNAVAILABLE_DESC";
            }

        }

        /// <summary>
        /// Returned in the currently active language. A language picker that reads this right after
        /// switching will show the new language's wording.
        /// </summary>
        public static string OPTIONS_LANGUAGE
        {
            get
            {
                return Get("OPTIONS_LANGUAGE");
            }

        }
        public static string OPTIONS_LANGUAGE_term
        {
            get
            {
                return "OPTIONS_LANGUAGE";
            }

        }

        /// <summary>
        /// Music and sound each have their own ON and OFF pair, four keys in all. None of them
        /// reads or changes any audio setting; they only supply text.
        /// </summary>
        public static string OPTIONS_MUSIC_OFF
        {
            get
            {
                return Get("OPTIONS_MUSIC_OFF");
            }

        }
        public static string OPTIONS_MUSIC_OFF_term
        {
            get
            {
                return "OPTIONS_MUSIC_OFF";
            }

        }

        public static string OPTIONS_MUSIC_ON
        {
            get
            {
                return Get("OPTIONS_MUSIC_ON");
            }

        }
        public static string OPTIONS_MUSIC_ON_term
        {
            get
            {
                return "OPTIONS_MUSIC_ON";
            }

        }

        public static string OPTIONS_PURCHASES_RESTORED
        {
            get
            {
                return Get("OPTIONS_PURCHASES_RESTORED");
            }

        }
        public static string OPTIONS_PURCHASES_RESTORED_term
        {
            get
            {
                return "OPTIONS_PURCHASES_RESTORED";
            }

        }

        /// <summary>
        /// The reset group has five related terms: the action, its description, a variant with
        /// ICLOUD in the key, and two success messages. All five are fetched independently with no
        /// shared state.
        /// </summary>
        public static string OPTIONS_RESET_GAME
        {
            get
            {
                return Get("OPTIONS_RESET_GAME");
            }

        }
        public static string OPTIONS_RESET_GAME_term
        {
            get
            {
                return "OPTIONS_RESET_GAME";
            }

        }

        /// <summary>
        /// Description terms go through the one-argument Get, so any escaped newline stored in the
        /// entry arrives as a real line break, ready for a multi-line text field.
        /// </summary>
        public static string OPTIONS_RESET_GAME_DESC
        {
            get
            {
                return Get("OPTIONS_RESET_GAME_DESC");
            }

        }
        public static string OPTIONS_RESET_GAME_DESC_term
        {
            get
            {
                return "OPTIONS_RESET_GAME_DESC";
            }

        }

        public static string OPTIONS_RESET_GAME_ICLOUD
        {
            get
            {
                return Get("OPTIONS_RESET_GAME_ICLOUD");
            }

        }
        public static string OPTIONS_RESET_GAME_ICLOUD_term
        {
            get
            {
                return "OPTIONS_RESET_GAME_ICLOUD";
            }

        }

        public static string OPTIONS_RESET_GAME_SUCCESSFUL
        {
            get
            {
                return Get("OPTIONS_RESET_GAME_SUCCESSFUL");
            }

        }
        public static string OPTIONS_RESET_GAME_SUCCESSFUL_term
        {
            get
            {
                return "OPTIONS_RESET_GAME_SUCCESSFUL";
            }

        }

        public static string OPTIONS_RESET_TUTORIALS
        {
            get
            {
                return Get("OPTIONS_RESET_TUTORIALS");
            }

        }
        public static string OPTIONS_RESET_TUTORIALS_term
        {
            get
            {
                return "OPTIONS_RESET_TUTORIALS";
            }

        }

        /// <summary>
        /// Note the key ends in SUCCESSFULLY, whereas the game-reset counterpart ends in
        /// SUCCESSFUL. Each literal must match its own entry exactly.
        /// </summary>
        public static string OPTIONS_RESET_TUTORIALS_SUCCESSFULLY
        {
            get
            {
                return Get("OPTIONS_RESET_TUTORIALS_SUCCESSFULLY");
            }

        }
        public static string OPTIONS_RESET_TUTORIALS_SUCCESSFULLY_term
        {
            get
            {
                return "OPTIONS_RESET_TUTORIALS_SUCCESSFULLY";
            }

        }

        /// <summary>
        /// OPTIONS_RESTORE_PURCHASE labels the action and OPTIONS_PURCHASES_RESTORED the outcome.
        /// They are different keys, differently ordered, and not interchangeable.
        /// </summary>
        public static string OPTIONS_RESTORE_PURCHASE
        {
            get
            {
                return Get("OPTIONS_RESTORE_PURCHASE");
            }

        }
        public static string OPTIONS_RESTORE_PURCHASE_term
        {
            get
            {
                return "OPTIONS_RESTORE_PURCHASE";
            }

        }

        public static string OPTIONS_SOUND_OFF
        {
            get
            {
                return Get("OPTIONS_SOUND_OFF");
            }

        }
        public static string OPTIONS_SOUND_OFF_term
        {
            get
            {
                return "OPTIONS_SOUND_OFF";
            }

        }

        public static string OPTIONS_SOUND_ON
        {
            get
            {
                return Get("OPTIONS_SOUND_ON");
            }

        }
        public static string OPTIONS_SOUND_ON_term
        {
            get
            {
                return "OPTIONS_SOUND_ON";
            }

        }

        public static string OPTIONS_WATCH_INTRO
        {
            get
            {
                return Get("OPTIONS_WATCH_INTRO");
            }

        }
        public static string OPTIONS_WATCH_INTRO_term
        {
            get
            {
                return "OPTIONS_WATCH_INTRO";
            }

        }

        /// <summary>
        /// NEW_SET and NEW_SET_INFO are separate entries. A heading and its detail text cost two
        /// lookups.
        /// </summary>
        public static string PROMO_TEXT_NEW_SET
        {
            get
            {
                return Get("PROMO_TEXT_NEW_SET");
            }

        }
        public static string PROMO_TEXT_NEW_SET_term
        {
            get
            {
                return "PROMO_TEXT_NEW_SET";
            }

        }

        public static string PROMO_TEXT_NEW_SET_INFO
        {
            get
            {
                return Get("PROMO_TEXT_NEW_SET_INFO");
            }

        }
        public static string PROMO_TEXT_NEW_SET_INFO_term
        {
            get
            {
                return "PROMO_TEXT_NEW_SET_INFO";
            }

        }

        /// <summary>
        /// PUZZLE_MODE is a key of its own, distinct from LEVELS_PUZZLE. The two may translate
        /// differently, so they should not be treated as aliases.
        /// </summary>
        public static string PUZZLE_MODE
        {
            get
            {
                return Get("PUZZLE_MODE");
            }

        }
        public static string PUZZLE_MODE_term
        {
            get
            {
                return "PUZZLE_MODE";
            }

        }

        /// <summary>
        /// Handled as text like every other entry. Any numeric reading of the value, and what to do
        /// when it is missing, is up to the caller.
        /// </summary>
        public static string REWARD_LINES_SCALE_MULT
        {
            get
            {
                return Get("REWARD_LINES_SCALE_MULT");
            }

        }
        public static string REWARD_LINES_SCALE_MULT_term
        {
            get
            {
                return "REWARD_LINES_SCALE_MULT";
            }

        }

        /// <summary>
        /// Two-line rewards are stored as separate LINE_ONE and LINE_TWO terms. The single-helmet
        /// variants below have their own pair, so the caller chooses between the two sets.
        /// </summary>
        public static string REWARD_LINE_ONE
        {
            get
            {
                return Get("REWARD_LINE_ONE");
            }

        }
        public static string REWARD_LINE_ONE_term
        {
            get
            {
                return "REWARD_LINE_ONE";
            }

        }

        public static string REWARD_LINE_TWO
        {
            get
            {
                return Get("REWARD_LINE_TWO");
            }

        }
        public static string REWARD_LINE_TWO_term
        {
            get
            {
                return "REWARD_LINE_TWO";
            }

        }

        public static string REWARD_SINGLE_HELMET_LINE_ONE
        {
            get
            {
                return Get("REWARD_SINGLE_HELMET_LINE_ONE");
            }

        }
        public static string REWARD_SINGLE_HELMET_LINE_ONE_term
        {
            get
            {
                return "REWARD_SINGLE_HELMET_LINE_ONE";
            }

        }

        public static string REWARD_SINGLE_HELMET_LINE_TWO
        {
            get
            {
                return Get("REWARD_SINGLE_HELMET_LINE_TWO");
            }

        }
        public static string REWARD_SINGLE_HELMET_LINE_TWO_term
        {
            get
            {
                return "REWARD_SINGLE_HELMET_LINE_TWO";
            }

        }

        public static string REWARD_YOUR_REWARD
        {
            get
            {
                return Get("REWARD_YOUR_REWARD");
            }

        }
        public static string REWARD_YOUR_REWARD_term
        {
            get
            {
                return "REWARD_YOUR_REWARD";
            }

        }

        /// <summary>
        /// The SETS_ group mixes set names with status and prompt text. Each key is looked up
        /// individually and nothing here orders or lists them.
        /// </summary>
        public static string SETS_CANT_WAIT
        {
            get
            {
                return Get("SETS_CANT_WAIT");
            }

        }
        public static string SETS_CANT_WAIT_term
        {
            get
            {
                return "SETS_CANT_WAIT";
            }

        }

        public static string SETS_FITNESSROOM
        {
            get
            {
                return Get("SETS_FITNESSROOM");
            }

        }
        public static string SETS_FITNESSROOM_term
        {
            get
            {
                return "SETS_FITNESSROOM";
            }

        }

        public static string SETS_GAMEROOM
        {
            get
            {
                return Get("SETS_GAMEROOM");
            }

        }
        public static string SETS_GAMEROOM_term
        {
            get
            {
                return "SETS_GAMEROOM";
            }

        }

        public static string SETS_GARAGE
        {
            get
            {
                return Get("SETS_GARAGE");
            }

        }
        public static string SETS_GARAGE_term
        {
            get
            {
                return "SETS_GARAGE";
            }

        }

        public static string SETS_KITCHEN
        {
            get
            {
                return Get("SETS_KITCHEN");
            }

        }
        public static string SETS_KITCHEN_term
        {
            get
            {
                return "SETS_KITCHEN";
            }

        }

        public static string SETS_LIVINGROOM
        {
            get
            {
                return Get("SETS_LIVINGROOM");
            }

        }
        public static string SETS_LIVINGROOM_term
        {
            get
            {
                return "SETS_LIVINGROOM";
            }

        }

        /// <summary>
        /// LOCKED and UNLOCK are unrelated keys despite the shared stem. Changing the wording of
        /// one leaves the other as it was.
        /// </summary>
        public static string SETS_LOCKED
        {
            get
            {
                return Get("SETS_LOCKED");
            }

        }
        public static string SETS_LOCKED_term
        {
            get
            {
                return "SETS_LOCKED";
            }

        }

        public static string SETS_UNLOCK
        {
            get
            {
                return Get("SETS_UNLOCK");
            }

        }
        public static string SETS_UNLOCK_term
        {
            get
            {
                return "SETS_UNLOCK";
            }

        }

        public static string SETS_UNLOCK_ALL_SETS
        {
            get
            {
                return Get("SETS_UNLOCK_ALL_SETS");
            }

        }
        public static string SETS_UNLOCK_ALL_SETS_term
        {
            get
            {
                return "SETS_UNLOCK_ALL_SETS";
            }

        }

        public static string SETS_UNLOCK_ONE_SET
        {
            get
            {
                return Get("SETS_UNLOCK_ONE_SET");
            }

        }
        public static string SETS_UNLOCK_ONE_SET_term
        {
            get
            {
                return "SETS_UNLOCK_ONE_SET";
            }

        }

        /// <summary>
        /// Singular and plural forms are provided as two terms, and the class does not choose
        /// between them. The caller must select one from its own count.
        /// </summary>
        public static string SETS_YOU_NEED_PLURAL
        {
            get
            {
                return Get("SETS_YOU_NEED_PLURAL");
            }

        }
        public static string SETS_YOU_NEED_PLURAL_term
        {
            get
            {
                return "SETS_YOU_NEED_PLURAL";
            }

        }

        public static string SETS_YOU_NEED_SINGULAR
        {
            get
            {
                return Get("SETS_YOU_NEED_SINGULAR");
            }

        }
        public static string SETS_YOU_NEED_SINGULAR_term
        {
            get
            {
                return "SETS_YOU_NEED_SINGULAR";
            }

        }

        /// <summary>
        /// This key uses the prefix SET_ rather than the SETS_ used by its neighbours. The property
        /// name and its _term follow the key as written, and the missing S must be kept.
        /// </summary>
        public static string SET_GARDEN
        {
            get
            {
                return Get("SET_GARDEN");
            }

        }
        public static string SET_GARDEN_term
        {
            get
            {
                return "SET_GARDEN";
            }

        }

        /// <summary>
        /// STORE_NO_ADS and REMOVE_ADS, near the end, are different keys. Each has its own table
        /// entry even if the wording is similar.
        /// </summary>
        public static string STORE_NO_ADS
        {
            get
            {
                return Get("STORE_NO_ADS");
            }

        }
        public static string STORE_NO_ADS_term
        {
            get
            {
                return "STORE_NO_ADS";
            }

        }

        /// <summary>
        /// MULTIPLE and SINGLE are separate phrasings kept as two terms. Picking one based on a
        /// quantity happens outside this class.
        /// </summary>
        public static string STORE_YOU_HAVE_MULTIPLE
        {
            get
            {
                return Get("STORE_YOU_HAVE_MULTIPLE");
            }

        }
        public static string STORE_YOU_HAVE_MULTIPLE_term
        {
            get
            {
                return "STORE_YOU_HAVE_MULTIPLE";
            }

        }

        public static string STORE_YOU_HAVE_SINGLE
        {
            get
            {
                return Get("STORE_YOU_HAVE_SINGLE");
            }

        }
        public static string STORE_YOU_HAVE_SINGLE_term
        {
            get
            {
                return "STORE_YOU_HAVE_SINGLE";
            }

        }

        public static string THANK_YOU_FOR_FOLLOWING
        {
            get
            {
                return Get("THANK_YOU_FOR_FOLLOWING");
            }

        }
        public static string THANK_YOU_FOR_FOLLOWING_term
        {
            get
            {
                return "THANK_YOU_FOR_FOLLOWING";
            }

        }

        /// <summary>
        /// Through the one-argument Get, escaped newlines in the stored entry come back as real
        /// breaks.
        /// </summary>
        public static string TUTORIAL_TEXT
        {
            get
            {
                return Get("TUTORIAL_TEXT");
            }

        }
        public static string TUTORIAL_TEXT_term
        {
            get
            {
                return "TUTORIAL_TEXT";
            }

        }

        /// <summary>
        /// VIDEO_FREE_HELMETS and VIDEO_WATCH_VIDEO are read separately, and each gets its own
        /// lookup and newline pass.
        /// </summary>
        public static string VIDEO_FREE_HELMETS
        {
            get
            {
                return Get("VIDEO_FREE_HELMETS");
            }

        }
        public static string VIDEO_FREE_HELMETS_term
        {
            get
            {
                return "VIDEO_FREE_HELMETS";
            }

        }

        public static string VIDEO_WATCH_VIDEO
        {
            get
            {
                return Get("VIDEO_WATCH_VIDEO");
            }

        }
        public static string VIDEO_WATCH_VIDEO_term
        {
            get
            {
                return "VIDEO_WATCH_VIDEO";
            }

        }

        /// <summary>
        /// From here on, terms have no _term companion. Code that needs the key itself must repeat
        /// the literal, which has to match the one used here exactly. Each getter still calls the
        /// one-argument Get on every read.
        /// </summary>
        public static string VALENTINE
        {
            get { return Get("VALENTINE"); }
        }
        public static string NEW_YEAR
        {
            get { return Get("NEW_YEAR"); }
        }
        /// <summary>
        /// NEW_YEAR and HAPPY_YEAR are separate keys. Nothing here combines them into one phrase;
        /// any joining and word order are up to the caller.
        /// </summary>
        public static string HAPPY_YEAR
        {
            get { return Get("HAPPY_YEAR"); }
        }
        public static string HALLOWEEN
        {
            get { return Get("HALLOWEEN"); }
        }
        public static string SUMMER
        {
            get { return Get("SUMMER"); }
        }
        /// <summary>
        /// Like its neighbours, a single-line getter with no _term member. Renaming the key means
        /// finding every caller that spells it out.
        /// </summary>
        public static string PARTY
        {
            get { return Get("PARTY"); }
        }
        public static string SPECIAL
        {
            get { return Get("SPECIAL"); }
        }
        /// <summary>
        /// Fetched on each read in the active language, with the same RTL and newline handling as
        /// every other text property.
        /// </summary>
        public static string SALE
        {
            get { return Get("SALE"); }
        }
        /// <summary>
        /// Distinct from STORE_NO_ADS earlier; the two keys address separate entries.
        /// </summary>
        public static string REMOVE_ADS
        {
            get { return Get("REMOVE_ADS"); }
        }
        /// <summary>
        /// Has no _term companion, like the others in this final group. Adding one means returning
        /// exactly the literal passed to Get here.
        /// </summary>
        public static string HELMETS
        {
            get { return Get("HELMETS"); }
        }

    }
}
