/*
 * Keeps every player-facing string of the game in fixed-size string arrays, one per TABLE value,
 * and hands them out by table and index. On Awake the component reads the saved language number,
 * gives each array its length, and then fills the arrays through a per-language populate method,
 * so the arrays are null until that sequence has run. GetLocalizationText maps the requested TABLE
 * to its array, checks the index against that array's length, and returns the slot or a fixed
 * marker string. Other code reaches the component through the static instance property, which
 * searches the scene once and then reuses the cached reference.
 */
using UnityEngine;

/// <summary>
/// This is a MonoBehaviour, so it does nothing until it sits on a GameObject in a loaded scene.
/// Awake fills the tables only for a placed component, and the instance property only finds a
/// placed one. Nothing in the class prevents a second copy. With two copies, each fills its own
/// arrays, and instance returns whichever one the scene search reports first.
/// </summary>
public class DMLocalization : MonoBehaviour {

	/// <summary>
	/// Selects which array GetLocalizationText reads. Several names differ from their arrays:
	/// ABILITY reads AbilityWheel_LocalizationTable, ENEMYATTACK reads
	/// EnemyAttacks_LocalizationTable, MESSAGE reads CombatMessage_LocalizationTable and LORE_UGUI
	/// reads Lore_LocalizationTable_GUI. A new member needs a matching case in GetLocalizationText.
	/// Without one, lookups on it reach the default branch and return the invalid-table marker.
	/// </summary>
	public enum TABLE
	{
		CUTSCENE,
		NOTIFICATION,
		/// <summary>
		/// Each index here holds the same message as that index in NOTIFICATION, but written with
		/// paired &lt;color=#...&gt;&lt;/color&gt; rich-text tags in place of the bracketed colour
		/// tags the plain table uses.
		/// </summary>
		NOTIFICATION_UGUI,
		TUTORIAL,
		MENU,
		LABEL,
		ABILITY,
		ENEMYATTACK,
		MESSAGE,
		STORE,
		ENTITY,
		LORE,
		/// <summary>
		/// Parallel to LORE index for index. Its strings drop the bracketed colour tag that every
		/// LORE entry starts with.
		/// </summary>
		LORE_UGUI,
		TROPHY,
		EVENT
	};
	
	/// <summary>
	/// The implicit values start at zero, so ENGLISH is 0 and GERMAN is 1. PopulateLocalization
	/// compares these as ints against the number read from PlayerPrefs, so reordering the members
	/// would change which language a saved number selects.
	/// </summary>
	public enum LANGUAGES
	{
		ENGLISH,
		GERMAN
	};
	
	/// <summary>
	/// There is one array per TABLE value. Each is created with a fixed length in AllocateTables
	/// and filled by explicit index in the populate methods. The length of each array is the only
	/// bound GetLocalizationText checks, and any slot that no populate method writes stays null.
	/// </summary>
	private string[] Cutscene_LocalizationTable;
	private string[] Notification_LocalizationTable;
	/// <summary>
	/// Mirrors Notification_LocalizationTable slot for slot. Both are allocated with 47 entries, so
	/// the same index works against either table.
	/// </summary>
	private string[] Notification_LocalizationTable_UGUI;
	private string[] Tutorial_LocalizationTable;
	private string[] Menu_LocalizationTable;
	private string[] Label_LocalizationTable;
	/// <summary>
	/// Read through TABLE.ABILITY. One array holds four kinds of entry at fixed offsets: ability
	/// names, type labels, descriptions and the defend entry.
	/// </summary>
	private string[] AbilityWheel_LocalizationTable;
	private string[] EnemyAttacks_LocalizationTable;
	/// <summary>
	/// Read through TABLE.MESSAGE. Many entries are sentence fragments with their own leading or
	/// trailing spaces, meant to be joined with names and numbers.
	/// </summary>
	private string[] CombatMessage_LocalizationTable;
	private string[] Store_LocalizationTable;
	private string[] Entity_LocalizationTable;
	private string[] Lore_LocalizationTable;
	/// <summary>
	/// Read through TABLE.LORE_UGUI. It is allocated with the same 20 slots as
	/// Lore_LocalizationTable, so an index that is valid in one is valid in the other.
	/// </summary>
	private string[] Lore_LocalizationTable_GUI;
	private string[] Trophy_LocalizationTable;
	private string[] Event_LocalizationTable;
	
	/// <summary>
	/// The language number read from PlayerPrefs in Awake. Only PopulateLocalization uses it, to
	/// pick which populate method runs. Changing it afterwards does not refill the tables.
	/// </summary>
	private int currentLanguage;

	/// <summary>
	/// Unity calls this once when the component is loaded. The three steps must stay in this order:
	/// the language has to be known before populating, and the arrays must exist before any
	/// populate method writes into them, because assigning into a null array throws. A lookup made
	/// before this Awake has run finds null arrays, so GetLocalizationText would throw on
	/// currentTable.Length rather than return a marker.
	/// </summary>
	void Awake()
	{
		// Logs each time a DMLocalization runs Awake, so the console shows whether the tables were
		// built and how many copies did so.
		Debug.Log("DMLocalization Awake");
		
		// GetInt returns 0 when the key was never saved, and 0 is ENGLISH. Any saved number that
		// matches no LANGUAGES value also ends in the English branch, through the default label in
		// PopulateLocalization.
		currentLanguage = PlayerPrefs.GetInt("currentLanguage");
		// Must run before PopulateLocalization. Every populate statement indexes into these
		// arrays, and a null array throws NullReferenceException on the first write.
		AllocateTables();
		// Fills the arrays in place. After this returns, the arrays are never rebuilt for the life
		// of the component.
		PopulateLocalization();
	}
	
	/// <summary>
	/// Gives every table its length. Each length must be larger than the highest index the populate
	/// methods write, or the assignment throws IndexOutOfRangeException during Awake. The length
	/// also defines which indexes GetLocalizationText accepts, so a table must be grown before a
	/// string is added past its end.
	/// </summary>
	void AllocateTables()
	{
		// Holds indexes 0 to 370. The English dialogue writes up to 369, so a new line at 370
		// still fits, but one at 371 needs this length raised.
		Cutscene_LocalizationTable = new string[371];
		// Holds indexes 0 to 46, and the English text writes 46 as its highest index. It is kept
		// equal to the UGUI table's length on the next line so the two stay index-compatible.
		Notification_LocalizationTable = new string[47];
		Notification_LocalizationTable_UGUI = new string[47];
		// Holds indexes 0 to 23. That covers six groups of three device variants (0 to 17), the
		// door prompts at 18 and 19, the short praise at 20 and 21, and the tap/click pair at 22
		// and 23.
		Tutorial_LocalizationTable = new string[24];
		// Holds indexes 0 to 278. The last entry written, 278, is a single space.
		Menu_LocalizationTable = new string[279];
		// Holds indexes 0 to 9, and the English text writes all ten.
		Label_LocalizationTable = new string[10];
		// 58 = 20 ability names + 16 type labels + 20 descriptions + 2 defend entries, which
		// matches the layout written in PopulateLocalization_English. Adding an ability means
		// shifting those offsets and raising this length.
		AbilityWheel_LocalizationTable = new string[58];
		// Holds indexes 0 to 68. The English text writes every one of them in order.
		EnemyAttacks_LocalizationTable = new string[69];
		// Holds indexes 0 to 97. The last entry written is 97.
		CombatMessage_LocalizationTable = new string[98];
		// Five slots, 0 to 4, one per offer string.
		Store_LocalizationTable = new string[5];
		// Holds indexes 0 to 43, one per object or creature name.
		Entity_LocalizationTable = new string[44];
		// Both lore arrays get 20 slots, 0 to 19, so indexes line up between LORE and LORE_UGUI.
		Lore_LocalizationTable = new string[20];
		Lore_LocalizationTable_GUI = new string[20];
		// Holds indexes 0 to 24, one per trophy name.
		Trophy_LocalizationTable = new string[25];
		// Two slots, 0 and 1.
		Event_LocalizationTable = new string[2];
		
	}
	
	/// <summary>
	/// Dispatches on currentLanguage to the method that fills the already allocated tables. It only
	/// fills and never reallocates, so it relies on AllocateTables having run first.
	/// </summary>
	void PopulateLocalization()
	{
		
		// currentLanguage is a plain int, so each case casts its LANGUAGES value to int for the
		// comparison. For example, a saved value of 1 matches (int)LANGUAGES.GERMAN, while a saved
		// 0 or 7 runs the English method.
		switch(currentLanguage)
		{
			case (int)LANGUAGES.ENGLISH:
				// default shares this switch section with ENGLISH, so the English text is what
				// loads for any number not listed.
				default:
				PopulateLocalization_English();
				break;
			case (int)LANGUAGES.GERMAN:
				PopulateLocalization_German();
				break;
		}
	}
		
	
	/// <summary>
	/// Writes every English string into its slot by explicit index. The order of the statements
	/// doesn't matter, because each one targets a fixed slot, and other code asks for strings by
	/// those numbers. Moving a line keeps working, but renumbering one changes what callers
	/// receive. Writing the same index twice leaves only the later string.
	/// </summary>
	void PopulateLocalization_English()
	{

	//CUTSCENE
		Cutscene_LocalizationTable[0] = "What are THOSE?";
		// Cutscene dialogue, one spoken line per slot. Only the text is stored here; nothing in
		// this table records which character speaks or when a slot is shown. Consecutive slots
		// read as a conversation, so inserting a line in the middle means renumbering everything
		// after it.
		Cutscene_LocalizationTable[1] = "Little green men! Let's kill 'em!";
		Cutscene_LocalizationTable[2] = "Perhaps we should try to reason with them first.  It's possible they know what's going on around here.";
		Cutscene_LocalizationTable[3] = "Is that what you meant by 'reasoning' Aegon?";
		Cutscene_LocalizationTable[4] = "My staff slipped.";
		Cutscene_LocalizationTable[5] = "You reasoned half his face off!";
		Cutscene_LocalizationTable[6] = "Aegon?";
		Cutscene_LocalizationTable[7] = "Yes, Payter?";
		Cutscene_LocalizationTable[8] = "What are we doing here, Aegon?";
		Cutscene_LocalizationTable[9] = "I hear the buffet is nice.";
		Cutscene_LocalizationTable[10] = "We were summoned by the local keeper, he mentioned money.";
		Cutscene_LocalizationTable[11] = "Ohhhhh, why didn't you say so?  So what should we do, then?";
		Cutscene_LocalizationTable[12] = "Good news guys, I don't see anything.  I think our work is done here.";
		Cutscene_LocalizationTable[13] = "We should probably start by opening that door.";
		Cutscene_LocalizationTable[14] = "What door?";
		Cutscene_LocalizationTable[15] = "The one in front of us.";
		Cutscene_LocalizationTable[16] = "Crawling slimes! Floating slimes!";
		Cutscene_LocalizationTable[17] = "I believe they are animated gunge's.";
		Cutscene_LocalizationTable[18] = "What's a gunge?";
		Cutscene_LocalizationTable[19] = "A sticky, viscous, and unpleasantly messy material.";
		Cutscene_LocalizationTable[20] = "And that's different from a slime how?";
		Cutscene_LocalizationTable[21] = "Uh oh...";
		Cutscene_LocalizationTable[22] = "I've been slimed!";
		Cutscene_LocalizationTable[23] = "Gunged... You were Gunged.";
		Cutscene_LocalizationTable[24] = "Why do you insist on calling it that?!";
		Cutscene_LocalizationTable[25] = "The door! It's locked!";
		Cutscene_LocalizationTable[26] = "Where is this guy, Aegon?";
		Cutscene_LocalizationTable[27] = "I'm sure he's around here somewhere...";
		Cutscene_LocalizationTable[28] = "It's just that if there's not going to be a buffet, we can still catch Muttonfest at Red Mutton if we hurry!";
		Cutscene_LocalizationTable[29] = "Sorry to keep you waiting, gentlemen.";
		Cutscene_LocalizationTable[30] = "Welcome to my dungeon, heroes! I hope you are making yourselves comfortable?";
		Cutscene_LocalizationTable[31] = "What seems to be the problem, Mr....?";
		Cutscene_LocalizationTable[32] = "Dr. Jonas Phooey.";
		Cutscene_LocalizationTable[33] = "So....what's up, doc?";
		Cutscene_LocalizationTable[34] = "Let me be brief. My once beautiful dungeon is suffering from an infestation. I will pay you 10,000 gold to 'cleanse' it for me.";
		Cutscene_LocalizationTable[35] = "Ten.....THOUSAND?!";
		Cutscene_LocalizationTable[36] = "Think of all the mutton!";
		Cutscene_LocalizationTable[37] = "Think of all the women!";
		Cutscene_LocalizationTable[38] = "Think of all the lab equipment I could afford with that!";
		Cutscene_LocalizationTable[39] = "We'll take it!";
		Cutscene_LocalizationTable[40] = "Excellent! Oh, and this is the great library. Please try to keep your voices down.";
		Cutscene_LocalizationTable[41] = "YOU GOT IT!";
		Cutscene_LocalizationTable[42] = "Who is THAT?";
		// Same text as slot 85 further down. Each slot is independent, so editing one of the two
		// leaves the other unchanged.
		Cutscene_LocalizationTable[43] = "Looks like you, Aegon.";
		Cutscene_LocalizationTable[44] = "Weird...";
		Cutscene_LocalizationTable[45] = "Well done heroes, but your princess is in another castle.";
		Cutscene_LocalizationTable[46] = "Princess? What princess?";
		Cutscene_LocalizationTable[47] = "The princess you're here to save!";
		Cutscene_LocalizationTable[48] = "We're not here to save any princess.";
		Cutscene_LocalizationTable[49] = "Well good, because you can't have her on any count.";
		Cutscene_LocalizationTable[50] = "Wait!... is she fair?";
		Cutscene_LocalizationTable[51] = "The fairest!  But I suppose you'll never know now.  What is your business?";
		Cutscene_LocalizationTable[52] = "We've come to kill you and collect a reward, ten thousand gold.";
		Cutscene_LocalizationTable[53] = "How about I give you 1000 gold, and you don't kill me?";
		Cutscene_LocalizationTable[54] = "No Deal!";
		Cutscene_LocalizationTable[55] = "Prepare to... wait... where'd he go?";
		Cutscene_LocalizationTable[56] = "Thar he be! The pest king!";
		Cutscene_LocalizationTable[57] = "He looks pretty bored.  Let's kill him and go grab a bite to eat.";
		Cutscene_LocalizationTable[58] = "Thoughts, Aegon? I'm sure you have some.";
		Cutscene_LocalizationTable[59] = "Let's approach him and see if he'd like to surrender.";
		Cutscene_LocalizationTable[60] = "We don't seem to be making any progress.";
		Cutscene_LocalizationTable[61] = "Perhaps we should just approach the Goblin King.";
		Cutscene_LocalizationTable[62] = "Get 'em BOYS!";
		Cutscene_LocalizationTable[63] = "I believe there is more happening here than the keeper is letting on.";
		Cutscene_LocalizationTable[64] = "How so?";
		Cutscene_LocalizationTable[65] = "Something doesn't add up.  We were hired to clean a dungeon of pests, instead we enter a kingdom of goblins!";
		Cutscene_LocalizationTable[66] = "The old Medieval two step! A bait and switch!";
		Cutscene_LocalizationTable[67] = "Exactly.  We've been duped.";
		Cutscene_LocalizationTable[68] = "What was that?!";
		Cutscene_LocalizationTable[69] = "WELL HELLO!";
		Cutscene_LocalizationTable[70] = "Don't be shy! Come to papaaawwooaahhhhhh!";
		Cutscene_LocalizationTable[71] = "Teehee!";
		Cutscene_LocalizationTable[72] = "Ohhhkay. Hello there.";
		Cutscene_LocalizationTable[73] = "You look delicious! How 'bout a kiss?";
		Cutscene_LocalizationTable[74] = "Well its just that, well, i have a girlfriend.";
		Cutscene_LocalizationTable[75] = "Ugh, i can't believe it.  Wait till my sisters hear about this.  I'm so mad i could scream.";
		Cutscene_LocalizationTable[76] = "Oh, thank goodness! Please help me!";
		Cutscene_LocalizationTable[77] = "What seems to be the problem?";
		Cutscene_LocalizationTable[78] = "(mutters) Probably that he's in prison.";
		Cutscene_LocalizationTable[79] = "I'm in prison! Please let me out!";
		Cutscene_LocalizationTable[80] = "Thank you! Thank you so much!";
		Cutscene_LocalizationTable[81] = "Fascinating...";
		Cutscene_LocalizationTable[82] = "What's that?";
		Cutscene_LocalizationTable[83] = "The key to this jail cell, was in that chest.";
		Cutscene_LocalizationTable[84] = "Who... is THAT?";
		Cutscene_LocalizationTable[85] = "Looks like you, Aegon.";
		Cutscene_LocalizationTable[86] = "(Belch)";
		Cutscene_LocalizationTable[87] = "Whoa! What is that smell!?";
		Cutscene_LocalizationTable[88] = "(BURP)";
		Cutscene_LocalizationTable[89] = "Who knew something so small packed such a large punch? Figuratively speaking...";
		Cutscene_LocalizationTable[90] = "Maybe we should help him?";
		Cutscene_LocalizationTable[91] = "Nope! Let's kill him. You there! Drunkard!";
		// Slots 92, 93 and 94 together form one line spoken in three pieces. Their order and
		// adjacency carry the joke, so they have to stay consecutive.
		Cutscene_LocalizationTable[92] = "Prepare...";
		Cutscene_LocalizationTable[93] = "...to...";
		Cutscene_LocalizationTable[94] = "...DIE!";
		Cutscene_LocalizationTable[95] = "Hahaha!";
		Cutscene_LocalizationTable[96] = "Nobody listens to me, Aegon.";
		Cutscene_LocalizationTable[97] = "Perhaps you need a new catch phrase.";
		Cutscene_LocalizationTable[98] = "Aww bloody 'ell mates! You're too much!";
		Cutscene_LocalizationTable[99] = "He speaks!";
		Cutscene_LocalizationTable[100] = "Failston's the name. Crawlin' dungeons is my game.";
		Cutscene_LocalizationTable[101] = "Really? Because I thought it was drinking ale.";
		Cutscene_LocalizationTable[102] = "Hah! A real kidder this one. ";
		Cutscene_LocalizationTable[103] = "No. Drinking is the reward!";
		Cutscene_LocalizationTable[104] = "How long have you been here, Failston?";
		Cutscene_LocalizationTable[105] = "Quite some time. Probably...20? maybe 30 kegs of ale now.";
		Cutscene_LocalizationTable[106] = "I tell you what mates. You seem like a good bunch. I'll let you join my party, and I'll even split the 10,000 gold the dungeon keeper offered me with you!";
		Cutscene_LocalizationTable[107] = "No, you are ONE dwarf! WE are a party! We can't join you! You join US! And it's OUR 10,000 gold...";
		Cutscene_LocalizationTable[108] = "You're too much mate! Hilarious that one!... ";
		Cutscene_LocalizationTable[109] = "... What was that?!  On your guard mates!";
		Cutscene_LocalizationTable[110] = "I am the Key Monster!!!  Are you the Gate Holder?!";
		Cutscene_LocalizationTable[111] = "Ummmm... No.";
		// Slots 112 to 114 repeat the three-piece line pattern of 92 to 94, and slot 115 answers
		// it. All four belong together.
		Cutscene_LocalizationTable[112] = "Then prepare...";
		Cutscene_LocalizationTable[113] = "...to...";
		Cutscene_LocalizationTable[114] = "DIE!";
		Cutscene_LocalizationTable[115] = "HEY! That's MY line!";
		Cutscene_LocalizationTable[116] = "Tread lightly lads! I sense traps on these floors.";
		Cutscene_LocalizationTable[117] = "You can see the traps on the floor?";
		Cutscene_LocalizationTable[118] = "Aye, I can disarm them as well.";
		Cutscene_LocalizationTable[119] = "Holy smokes! Now that's my kind of woman!";
		Cutscene_LocalizationTable[120] = "Your girlfriend sleeps above her tomb.";
		Cutscene_LocalizationTable[121] = "Four feet above her tomb!";
		Cutscene_LocalizationTable[122] = "Hello miss. My name's uhhh, Payter";
		Cutscene_LocalizationTable[123] = "Well hello there cutey, how about a kiss?";
		Cutscene_LocalizationTable[124] = "Okay!";
		Cutscene_LocalizationTable[125] = "I'm Confused!";
		Cutscene_LocalizationTable[126] = "What did I do!?";
		Cutscene_LocalizationTable[127] = "You...refused...my...";
		Cutscene_LocalizationTable[128] = "SISTER!!!";
		Cutscene_LocalizationTable[129] = "...and now, I will use you to kill your friends.";
		Cutscene_LocalizationTable[130] = "Man...what a lich.";
		Cutscene_LocalizationTable[131] = "Hot though...";
		Cutscene_LocalizationTable[132] = "Ow!";
		Cutscene_LocalizationTable[133] = "Wait up guys!";
		Cutscene_LocalizationTable[134] = "Uh Oh!";
		Cutscene_LocalizationTable[135] = "The lich! She's respawned!";
		Cutscene_LocalizationTable[136] = "I believe she is drawing her power from the fountains.  We should attempt to find a way to restrict their flow.";
		Cutscene_LocalizationTable[137] = "So you're saying, we need to 'cross the streams?'";
		Cutscene_LocalizationTable[138] = "I thought you said crossing the streams would be bad.";
		Cutscene_LocalizationTable[139] = "I'm pretty sure I never said that.";
	//POST-TUT
		Cutscene_LocalizationTable[361] = "This is bad.";
		// Slots 361 to 369 are written here, between 139 and 140, rather than at the end of the
		// table. Only the index matters when a line is read, so this placement has no effect on
		// lookups. These nine slots also sit just below the table length of 371.
		Cutscene_LocalizationTable[362] = "What's wrong?";
		Cutscene_LocalizationTable[363] = "Payter, he's in love.";
		Cutscene_LocalizationTable[364] = "Uh oh.";
		Cutscene_LocalizationTable[365] = "Why is that bad?";
		Cutscene_LocalizationTable[366] = "When Payter falls in love, which is - a lot, he becomes confused.  He can't tell who his friends are.";
		Cutscene_LocalizationTable[367] = "Bros before hos lad, bros before hos.";
		Cutscene_LocalizationTable[368] = "What should we do, Aegon?";
		Cutscene_LocalizationTable[369] = "Inspect our surroundings, perhaps there is a way we can stop the Banshee Queen.";
		// Numbering resumes at 140 after the 361 to 369 block above.
		Cutscene_LocalizationTable[140] = "Hello... Aegon.";
		Cutscene_LocalizationTable[141] = "Who are you? What is going on here?";
		Cutscene_LocalizationTable[142] = "You must be tested Aegon.  The conqueror cometh.  You will be ready for him.";
		Cutscene_LocalizationTable[143] = "Thanks for freeing us, Aegon.";
		Cutscene_LocalizationTable[144] = "Hey, what are loosely-tied, never fully-explained pertaining-to-the-foundation-of-their-relationship-friends for?";
		Cutscene_LocalizationTable[145] = "Whoa! Cool!";
		Cutscene_LocalizationTable[146] = "Hmmm... I wonder where they went.";
		Cutscene_LocalizationTable[147] = "Umm... Aegon?";
		Cutscene_LocalizationTable[148] = "We're in here.";
		Cutscene_LocalizationTable[149] = "I suppose you're going to blame *me* for this?";
		Cutscene_LocalizationTable[150] = "If the shoe fits?";
		Cutscene_LocalizationTable[151] = "Oh thank goodness! Can you help me? Please free me from this prison!";
		Cutscene_LocalizationTable[152] = "Of course...";
		Cutscene_LocalizationTable[153] = "Wait a minute, didn't we free you already once before?";
		Cutscene_LocalizationTable[154] = "Yes! It's true! But then that awful mage found me and threw me back in here!";
		// This text also appears at slots 80 and 258. Three separate slots hold identical strings,
		// and each can be changed without affecting the others.
		Cutscene_LocalizationTable[155] = "Thank you! Thank you so much!";
		Cutscene_LocalizationTable[156] = "You should try and be more careful around here.  Try not to get captured again.";
		// Slots 157 and 158 are one sentence split across two slots; 157 ends on a comma and 158
		// completes it.
		Cutscene_LocalizationTable[157] = "I promise! I definitely will NOT be captured again and thrown into another prison cell in another location,";
		Cutscene_LocalizationTable[158] = "with my only hope of escape being your timely rescue and escort.";
		Cutscene_LocalizationTable[159] = "I'm glad we're in agreement.";
		Cutscene_LocalizationTable[160] = "Ooohh.. Shiny.";
		Cutscene_LocalizationTable[161] = "Hmmmm... that last teleporter seems to have seperated us.  I wonder what Payter is thinking right now...";
		Cutscene_LocalizationTable[162] = "Man, what happened??? This is probably Aegon's fault... I wonder what Failston's up to...";
		Cutscene_LocalizationTable[163] = "What manner of blasphemy is this?! Where's my ale?";
		Cutscene_LocalizationTable[164] = "I wonder what Roy is up to...";
		Cutscene_LocalizationTable[165] = "Mmmmmm... Mutton";
		Cutscene_LocalizationTable[166] = "Oh, hi Aegon.  Nice to see you again.";
		Cutscene_LocalizationTable[167] = "I had nothing to do with that teleporter malfunction Payter, if that's what your thinking.";
		Cutscene_LocalizationTable[168] = "You said it, not me.";
		Cutscene_LocalizationTable[169] = "I believe I know what is going on here. I know who that was in the painting we saw...";
		Cutscene_LocalizationTable[170] = "Aegon the Conqueror.";
		Cutscene_LocalizationTable[171] = "I thought you were Aegon the Conqueror, Aegon.";
		Cutscene_LocalizationTable[172] = "No, I'm Aegon the Alchemist.";
		Cutscene_LocalizationTable[173] = "Who was your father?";
		Cutscene_LocalizationTable[174] = "Aegon the Dungeon Builder.";
		Cutscene_LocalizationTable[175] = "Fantastic.  What a great lineage you have, Aegon.";
		Cutscene_LocalizationTable[176] = "Wait a minute... is there a chance we might not get paid?!";
		Cutscene_LocalizationTable[177] = "A definite possibility.  I believe we've been led here for a reason, but I don't know what that reason is yet.  We move on.";
		Cutscene_LocalizationTable[178] = "We did it! We killed him!";
		Cutscene_LocalizationTable[179] = "No... I take that back.";
		Cutscene_LocalizationTable[180] = "I think if we attack him, we may be able to hurt him now.";
		Cutscene_LocalizationTable[181] = "Good riddance...";
		Cutscene_LocalizationTable[182] = "Hey Aegon, look... I see dead people.";
		Cutscene_LocalizationTable[183] = "Did you see his last play? 'The First Airbender'";
		Cutscene_LocalizationTable[184] = "That's both horrible *and* ironic.";
		Cutscene_LocalizationTable[185] = "The acid... it's eating away at his armor!";
		Cutscene_LocalizationTable[186] = "When two of us step on the pressure plates, it activates the acid.  That's it boys, keep at it!";
		Cutscene_LocalizationTable[187] = "I don't think this is working...";
		Cutscene_LocalizationTable[188] = "His armor is impenetrable!";
		Cutscene_LocalizationTable[189] = "There must be something in this room that can help us, we should look around.";
		Cutscene_LocalizationTable[190] = "What are those things?!";
		Cutscene_LocalizationTable[191] = "The undead!";
		Cutscene_LocalizationTable[192] = "Not quite.";
		Cutscene_LocalizationTable[193] = "What do you mean?";
		Cutscene_LocalizationTable[194] = "If they were undead, they'd be alive, but they're not.  They're still dead.";
		Cutscene_LocalizationTable[195] = "So they're the walking dead.";
		Cutscene_LocalizationTable[196] = "I prefer 'Dead Undead'";
		Cutscene_LocalizationTable[197] = "Well what happens if we kill them? Would they be the deader undead?";
		Cutscene_LocalizationTable[198] = "Wouldn't they just be dead?";
		Cutscene_LocalizationTable[199] = "Not if they came back.";
		Cutscene_LocalizationTable[200] = "Ooooooohhh...";
		Cutscene_LocalizationTable[201] = "Well that is not good...";
		Cutscene_LocalizationTable[202] = "What did you do this time, Aegon?";
		Cutscene_LocalizationTable[203] = "It appears that the teleporter has gone defunct. We've been separated again.";
		Cutscene_LocalizationTable[204] = "And how're we supposed to meet back up? Yer bloody crazy if'n you think I'm swimming through that!";
		Cutscene_LocalizationTable[205] = "Nonsense. There's no need for that. There should be a fail safe around somewhere nearby.";
		Cutscene_LocalizationTable[206] = "Perhaps we should start with the lever on the wall behind those three.";
		// Slots 359 and 360 are written between 206 and 207. As with 361 to 369, only the index
		// matters, so a search for the highest index has to look past the end of the sequential
		// run.
		Cutscene_LocalizationTable[359] = "The floor has risen out of the lava!";
		Cutscene_LocalizationTable[360] = "Swiftly lads! Let's go lend a hand!";
		Cutscene_LocalizationTable[207] = "Hey Aegon. Any more ideas as to what we're charging head first into?";
		Cutscene_LocalizationTable[208] = "I don't know any more than you do Payter.";
		Cutscene_LocalizationTable[209] = "I heard many tales of huge beasties with razor sharp fangs and claws. ";
		Cutscene_LocalizationTable[210] = "Ones what would spew fire an' brimstone from their eyes and mouth.";
		Cutscene_LocalizationTable[211] = "*nervously looks back and forth* Whaaat?";
		Cutscene_LocalizationTable[212] = "Oh aye! They say that they devour men's souls and rend the flesh clear from the bone. ";
		Cutscene_LocalizationTable[213] = "Some even claim that there are dragons lurking in these very halls.";
		Cutscene_LocalizationTable[214] = "Great scaly beasts of death and destruction lying on their hoards of gold and riches, gobbling up anyone who cross them.";
		Cutscene_LocalizationTable[215] = "Preposterous. There is absolutely no evidence that would suggest that a dragon would live down here.";
		Cutscene_LocalizationTable[216] = "*relieved sigh* Oh good.";
		Cutscene_LocalizationTable[217] = "A dead undead one, perhaps...";
		Cutscene_LocalizationTable[218] = "*whimper*";
		Cutscene_LocalizationTable[219] = "Hmmm. An empty room.";
		Cutscene_LocalizationTable[220] = "CHOOSE YOUR DESTROYER!";
		Cutscene_LocalizationTable[221] = "Destroyer? What are you talking about!?";
		Cutscene_LocalizationTable[222] = "THE DESTROYER HAS BEEN CHOSEN!";
		Cutscene_LocalizationTable[223] = "No no no, we didn't choose anything!";
		Cutscene_LocalizationTable[224] = "Uhmm...guys....";
		Cutscene_LocalizationTable[225] = "What did you do?!";
		Cutscene_LocalizationTable[226] = "I tried to think of something tiny...";
		Cutscene_LocalizationTable[227] = "Something that would most likely not be able to hurt us!";
		Cutscene_LocalizationTable[228] = "But instead I thought of that!";
		Cutscene_LocalizationTable[229] = "Oh! There's the key. Right in front of my cell!";
		Cutscene_LocalizationTable[230] = "Ok. Unlock your cell and come give us the key.";
		Cutscene_LocalizationTable[231] = "I would, but there's a problem.";
		Cutscene_LocalizationTable[232] = "What's that?";
		Cutscene_LocalizationTable[233] = "There's a door in my way.";
		Cutscene_LocalizationTable[234] = "You have got to be kidding me.";
		Cutscene_LocalizationTable[235] = "We'll be right there. One second.";
		Cutscene_LocalizationTable[236] = "You know what word I've never been able to stand the sound of? Haberdashery. Sounds too much like needing to run around.";
		Cutscene_LocalizationTable[237] = "If there's one thing that bothers me more than goblin's manners, it's the fact that everyone is in a big rush to go everywhere.";
		Cutscene_LocalizationTable[238] = "If people and monsters alike would just slow down, take an extra turn or two, and think things through, maybe we wouldn't-";
		Cutscene_LocalizationTable[239] = "Does he EVER shut up?";
		Cutscene_LocalizationTable[240] = "I'm not so certain that he's even breathing.";
		// Slots 241, 242 and 243 are one continuous speech split across three slots. Each piece
		// ends mid-sentence and the next picks it up.
		Cutscene_LocalizationTable[241] = "But there's never enough salsa to go around. How can you possibly expect to keep a room full of hungry goblins busy,";
		Cutscene_LocalizationTable[242] = "without having at least three bottles full. Answer! You can't! So I say to the cook 'Just chop up some tree roots and mix it in";
		Cutscene_LocalizationTable[243] = "with what you already have. It's not like goblins have any taste buds.' Boy was I wrong on that one, because that very same evening-";
		Cutscene_LocalizationTable[244] = "Just so we're clear, I blame you for this Aegon.";
		Cutscene_LocalizationTable[245] = "Woohoo!";
		Cutscene_LocalizationTable[246] = "Oh yeah! We are seriously cleaning dungeon here.";
		Cutscene_LocalizationTable[247] = "You're rather quiet lad. Something bothering you?";
		Cutscene_LocalizationTable[248] = "It's ponderous. We've taken on a kingdom of goblins, gunges, and other oozes...";
		Cutscene_LocalizationTable[249] = "Made our way through the trap and banshee infested passages...";
		Cutscene_LocalizationTable[250] = "I really miss that Banshee Queen.";
		Cutscene_LocalizationTable[251] = "Put an end to an oversized third-rate director...";
		Cutscene_LocalizationTable[252] = "I bet he thought his armor was 'Unbreakable'.";
		Cutscene_LocalizationTable[253] = "Good thing we saw the 'Signs'.";
		Cutscene_LocalizationTable[254] = "Defeated the hordes of the dead undead, including a monsterous dragon...";
		Cutscene_LocalizationTable[255] = "A solid recap of all of our adventures!";
		Cutscene_LocalizationTable[256] = "Yet we still haven't seen who is behind all of this pulling the strings and what this has to do with my grandfather.";
		Cutscene_LocalizationTable[257] = "But I have a feeling we will find out soon enough.";
		Cutscene_LocalizationTable[258] = "Thank you! Thank you so much!";
		Cutscene_LocalizationTable[259] = "Yeah yeah. Just hand over the key and-";
		Cutscene_LocalizationTable[260] = "No. I believe that it's best that he comes with us. ";
		Cutscene_LocalizationTable[261] = "You can't be serious.";
		Cutscene_LocalizationTable[262] = "If we don't, he'll just end up in jail waiting to be rescued again. This way we make sure he gets out.";
		Cutscene_LocalizationTable[263] = "It's been a long time since I've seen anyone care about me this much. Not since that one time I was working in the mines as a young boy.";
		// This speech breaks off at a dash, slot 265 interrupts it, and slot 266 resumes it with a
		// leading dash. The three slots only read correctly in that order.
		Cutscene_LocalizationTable[264] = "Chirpy never did like to pipe up around any one else. The miners always had to keep peeking over their shoulder to see if-";
		Cutscene_LocalizationTable[265] = "I blame you for this Aegon.";
		Cutscene_LocalizationTable[266] = "-all 'Tweet tweet tweet!' Flapped around so much, he knocked his cage over and flew off like a shot. I said, 'I ain't never seen a bird move around-";
		Cutscene_LocalizationTable[267] = "It sounds as though the monsters hear him.";
		Cutscene_LocalizationTable[268] = "To arms!";
		Cutscene_LocalizationTable[269] = "Oh no.";
		// Slots 270 to 273 split two lines mid-word across slot boundaries: 270 ends with a dash
		// and 271 begins with one, and the same holds for 272 and 273.
		Cutscene_LocalizationTable[270] = "Oh, thank good-";
		Cutscene_LocalizationTable[271] = "-ness. Please help me!";
		Cutscene_LocalizationTable[272] = "Um... Yes. I-";
		Cutscene_LocalizationTable[273] = "-'m in prison. Please let me out!";
		Cutscene_LocalizationTable[274] = "Anyone else having a feeling of deja vu?";
		Cutscene_LocalizationTable[275] = "More than you know.";
		Cutscene_LocalizationTable[276] = "Who's this bloke here?";
		Cutscene_LocalizationTable[277] = "A prisoner that we've rescued from the dungeon before.";
		Cutscene_LocalizationTable[278] = "Twice.";
		Cutscene_LocalizationTable[279] = "I vote we leave him here.";
		Cutscene_LocalizationTable[280] = "But then you'll never make it through the dungeon.";
		Cutscene_LocalizationTable[281] = "...";
		Cutscene_LocalizationTable[282] = "What?";
		Cutscene_LocalizationTable[283] = "I have the key to a door that you need to continue ahead.";
		Cutscene_LocalizationTable[284] = "If you help me out, I'll help you out.";
		Cutscene_LocalizationTable[285] = "A padlocked predicament! A blackmail of portals!";
		Cutscene_LocalizationTable[286] = "My cell is opened by a key that's around here somewhere. Maybe one of the monsters had it.";
		Cutscene_LocalizationTable[287] = "Take your time. I'll be here.";
		Cutscene_LocalizationTable[288] = "Where else would you be?";
		Cutscene_LocalizationTable[289] = "Oh I might be over here or over there in the corner.";
		// Slots 290 and 291 are one sentence cut at a slot boundary, and 292 and 293 continue the
		// same speech.
		Cutscene_LocalizationTable[290] = "-what with all the different types of mold that can be found down here. I did try and make a bowl of soup, if you can call it that";
		Cutscene_LocalizationTable[291] = "what with having no real fire to cook it and all, out of them and Ugh! was that the worst case of indigestion I had in months.";
		Cutscene_LocalizationTable[292] = "The only thing that came close was when the goblins decided to chuck their leftovers at me one night. ";
		Cutscene_LocalizationTable[293] = "For creatures with taste buds, clearly they haven't ever had a properly prepared leg of mutton, unless they managed to sneak-";
		Cutscene_LocalizationTable[294] = "I need a drink.";
		Cutscene_LocalizationTable[295] = "-and I say back to him. ''That's not my rat.'' Oh his face turned more shades of blue than a banshee.";
		Cutscene_LocalizationTable[296] = "Uh huh.";
		Cutscene_LocalizationTable[297] = "Needless to say, he was upset at me for days, not even bothering to come by and feed me, let alone taunt me.";
		Cutscene_LocalizationTable[298] = "Uh huh.";
		Cutscene_LocalizationTable[299] = "It would have been nice if he'd have at least remembered to send a goblin or someone to remove me from the rack.";
		Cutscene_LocalizationTable[300] = "Uh huh.";
		Cutscene_LocalizationTable[301] = "I'm beginning to see why he was locked up in the first place.";
		// Slots 302, 303 and 304 are one continuous line split across three slots; the first two
		// end with a comma.
		Cutscene_LocalizationTable[302] = "So what're you guys doing after we get outta here? Cause I was thinking that this has been so much fun,";
		Cutscene_LocalizationTable[303] = "that maybe I'd stick with you guys, follow you around doing what you do. I mean it seems like a pretty sweet job,";
		Cutscene_LocalizationTable[304] = "no real training necessary, just show up in different nasty places and say ''Don't worry. I'm a hero!'' Save the day and all that.";
		Cutscene_LocalizationTable[305] = "Wait a second. Did the music just get more ominous all of the sudden?";
		Cutscene_LocalizationTable[306] = "What're you doing with my prisoner?";
		Cutscene_LocalizationTable[307] = "I... Er...";
		Cutscene_LocalizationTable[308] = "Anywhere's better than here!";
		Cutscene_LocalizationTable[309] = "...";
		Cutscene_LocalizationTable[310] = "Hey Phooey! We've cleaned this place out of all the monsters. Where's our money?";
		Cutscene_LocalizationTable[311] = "Ah. But you haven't. There is still one more test...";
		Cutscene_LocalizationTable[312] = "You!";
		Cutscene_LocalizationTable[313] = "Yes Aegon. The Conqueror cometh.";
		Cutscene_LocalizationTable[314] = "So let the final test commence!";
		Cutscene_LocalizationTable[315] = "Now witness the firepower of this fully ARMED and OPERATIONAL phylactery!";
		Cutscene_LocalizationTable[316] = "Fully what now?";
		Cutscene_LocalizationTable[317] = "DIE!";
		Cutscene_LocalizationTable[318] = "Now all that remains is one question.";
		Cutscene_LocalizationTable[319] = "WHERE'S OUR 100,000 GOLD?";
		Cutscene_LocalizationTable[320] = "I would but...";
		Cutscene_LocalizationTable[321] = "You never did kill- *hack cough* the Goblin King.";
		Cutscene_LocalizationTable[322] = "...";
		Cutscene_LocalizationTable[323] = "NOOOOOOOOOOOOOOOOOOOOO!";
		Cutscene_LocalizationTable[324] = "Hello Aegon.";
		Cutscene_LocalizationTable[325] = "Grandfather.";
		Cutscene_LocalizationTable[326] = "It seems that you've passed all of my tests.";
		Cutscene_LocalizationTable[327] = "Why exactly are you doing all of this?";
		Cutscene_LocalizationTable[328] = "It's quite simple really. Because I AM YOUR GRANDFATHER!";
		Cutscene_LocalizationTable[329] = "Noooo~! It can't be! It isn't true!";
		Cutscene_LocalizationTable[330] = "Actually he is. I've told you that already.";
		Cutscene_LocalizationTable[331] = "Join me and we'll rule the galaxy as grandfather and grandson.";
		Cutscene_LocalizationTable[332] = "He'll never join you!";
		Cutscene_LocalizationTable[333] = "Relax Roy. I wasn't planning on it. Just calm down.";
		Cutscene_LocalizationTable[334] = "The source is strong in you.";
		Cutscene_LocalizationTable[335] = "Source? What's all this about the source? ";
		Cutscene_LocalizationTable[336] = "The source is the force that courses through the veins of any alchemist like a pack of wild horses trampling all in their path with our any remorse.";
		Cutscene_LocalizationTable[337] = "Ohhh. Still confused.";
		Cutscene_LocalizationTable[338] = "It's the basis for my spells.";
		Cutscene_LocalizationTable[339] = "Very well. If you will not join me, I shall join you.";
		Cutscene_LocalizationTable[340] = "Yes! YES! With this power I shall conquer all!";
		Cutscene_LocalizationTable[341] = "Beginning with the likes of you!";
		Cutscene_LocalizationTable[342] = "This isn't happening. I cannot be beaten! Noooo~!";
		Cutscene_LocalizationTable[343] = "Who's the conquerer now? Huh? HUH?";
		Cutscene_LocalizationTable[344] = "Sorry about your grandfather, Aegon.";
		Cutscene_LocalizationTable[345] = "Don't worry about it.";
		Cutscene_LocalizationTable[346] = "Hey, I wonder what happened to that guy we freed from jail?";
		Cutscene_LocalizationTable[347] = "Hello? Guys? Are you there?";
		Cutscene_LocalizationTable[348] = "I'm stuck in jail again and could really use your help.";
		Cutscene_LocalizationTable[349] = "Plus there's this painting in here with a really creepy smile.";
		Cutscene_LocalizationTable[350] = "No. I don't care what you think. That smile is creepy.";
		Cutscene_LocalizationTable[351] = "Wait! No. Don't leave me here! Guys? Guys?";
		Cutscene_LocalizationTable[352] = "Fools!  You cannot hurt me... And if you destroy this body, you will kill your friend, but not my spirit.";
		Cutscene_LocalizationTable[353] = "Lads, I think we need a new approach.";
		Cutscene_LocalizationTable[354] = "He makes a good point.  We shouldn't damage him.";
		Cutscene_LocalizationTable[355] = "Roy, got anything in your tome of tricks?";
		Cutscene_LocalizationTable[356] = "I failed possession class at the culinary school!";
		Cutscene_LocalizationTable[357] = "Ye best pray to something lad, or we should go hide in a prison cell with our friend.";
		Cutscene_LocalizationTable[358] = "Anything but that.";
		
		
	//NOTIFICATION
		Notification_LocalizationTable[0] = "Enemies that you can reach and attack will have a [#CC0000]red highlight[#FFFFFF] under them.  Enemies that you cannot reach will have no highlight.  However, you can still click on an enemy that you can't reach if you'd like to get some information about him.";
		// Notification text for the plain table. Coloured spans use bracketed hex tags, and every
		// highlighted span is followed by another tag that sets the colour again, because these
		// tags have no closing form. The same index in Notification_LocalizationTable_UGUI holds
		// the rich-text version.
		Notification_LocalizationTable[1] = "Attacking an enemy is no different from walking or opening a door.  [#108820]Tap on the enemy to select him[#FFFFFF], then [#108820]tap on him again to confirm your attack[#FFFFFF].  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable[2] = "In the bottom right is your ability that is currently active.  You will learn more abilities as the game progresses.  Each ability will be useful depending on the circumstance.  Don't be afraid to experiment!";
		// Slot 3 uses \n\n to start a new paragraph inside one notification, so the line break is
		// part of the stored text.
		Notification_LocalizationTable[3] = "One final note: Roy has spells that can target your other characters, such as [#00CC00]'Heal'[#FFFFFF].  When this is the case, the characters that can be healed will have [#00CC00]highlighted green[#FFFFFF] tiles.  You heal them by selecting them, then confirming.  You will not be able to switch to the selected character until you've healed.\n\nNow go kick some Goblin ass.";
		Notification_LocalizationTable[4] = "You're now in [#882010]Combat Mode[#FFFFFF]!\n\nIn Combat Mode, your party splits up and you can now control each character individually.  [#882010]Combat Mode is turn-based[#FFFFFF].  There are a few things you need to know about combat mode before we let you go.";
		Notification_LocalizationTable[5] = "[#10AABB]select a character[#FFFFFF] by tapping on him. When you [#10AABB]select a character[#FFFFFF], the ground will [#10AABB]highlight blue[#FFFFFF].  These are all the tiles that your currently selected character can walk to on his turn.  Go ahead and [#108820]walk around, [#FFFFFF]then [#108820]end your turn[#FFFFFF].";
		// Slot 6 is the touch form of the speed hint. The mouse and button forms of the same hint
		// are at 37 to 40.
		Notification_LocalizationTable[6] = "[#00CC00]Helpful +2 HINT![#FFFFFF]\nYou can double the speed of the game at any time by pressing on the screen.";
		// Slot 7 is the click form of the walking prompt. The tap and button forms are at 33 to
		// 36.
		Notification_LocalizationTable[7] = "Good work.  Now [#108820]walk out into the hallway[#FFFFFF].  To do this, just click on any tile you wish to move to, and then click on it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		
	//NOTIFICATION FOR INTRO MOVIE
		Notification_LocalizationTable[16] = "Welcome to [#882010]Dungeon Crawlers![#FFFFFF]\n\nWe'll teach you everything you need to know as we go along.";
		// Slots 17, 18 and 19 are the same tilt instruction for touch, mouse and gamepad.
		Notification_LocalizationTable[17] = "You can also tilt the camera by swiping with two fingers vertically (that means up and down).";
		Notification_LocalizationTable[18] = "You can also tilt the camera by holding the right mouse button and moving the mouse vertically (that means up and down).";
		Notification_LocalizationTable[19] = "You can also tilt the camera by closing the gamepad and swiping with two fingers vertically (that means up and down).";
		Notification_LocalizationTable[20] = "If you don't like the way the camera works, you can switch to a more classic iOS style in the options.  You can rotate the camera like other apps, but you won't be able to tilt.";
		// Slots 21 and 22 are zoom instructions for mouse wheel and touchpad.
		Notification_LocalizationTable[21] = "Additionally, you may adjust the camera zoom level by scrolling the mouse wheel up and down.";
		Notification_LocalizationTable[22] = "Additionally, you can zoom by sliding your finger along the touchpad";
		// Slots 23 to 27 are one prompt per input: 23 touch, 24 keyboard and mouse, then 25, 26
		// and 27 for the three gamepad button labels (X), (O) and (A). The runs 28 to 32, 33 to
		// 36, 38 to 40 and 42 to 44 keep the same X, O, A order, so a button variant is found by a
		// fixed offset from the start of its run.
		Notification_LocalizationTable[23] = "Use one finger to move the camera around.  Now, [#108820]tap on the door[#FFFFFF] to select it.";
		Notification_LocalizationTable[24] = "Use the arrow keys (or WASD) to move the camera around.  Now, [#108820]left click on the door[#FFFFFF] to select it.";
		Notification_LocalizationTable[25] = "Use the gamepad to move the camera around.  Now, move the cursor to the door and press [#102088](X)[#FFFFFF] to select it.";
		Notification_LocalizationTable[26] = "Use the gamepad to move the camera around.  Now, move the cursor to the door and press [#108820](O)[#FFFFFF] to select it.";
		Notification_LocalizationTable[27] = "Use the gamepad to move the camera around.  Now, move the cursor to the door and press [#108820](A)[#FFFFFF] to select it.";
		// Slots 28 to 32 mirror 23 to 27 for the second press on the door: touch, mouse, then X,
		// O, A.
		Notification_LocalizationTable[28] = "Great! Now [#108820]tap the door again[#FFFFFF] to open it.";
		Notification_LocalizationTable[29] = "Great! Now [#108820]left click the door again[#FFFFFF] to open it.";
		Notification_LocalizationTable[30] = "Great! Now [#102088]Press (X) again[#FFFFFF] to open it.";
		Notification_LocalizationTable[31] = "Great! Now [#108820]Press (O) again[#FFFFFF] to open it.";
		Notification_LocalizationTable[32] = "Great! Now [#108820]Press (A) again[#FFFFFF] to open it.";
		// Slots 33 to 36 are touch, X, O and A forms of the walking prompt. The mouse form of this
		// prompt sits at slot 7.
		Notification_LocalizationTable[33] = "Good work.  Now [#108820]walk out into the hallway[#FFFFFF].  To do this, just tap on any tile you wish to move to, and then tap on it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable[34] = "Good work.  Now [#108820]walk out into the hallway[#FFFFFF].  To do this, just select [#102088](X)[#FFFFFF] any tile you wish to move to, and then select it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable[35] = "Good work.  Now [#108820]walk out into the hallway[#FFFFFF].  To do this, just select [#108820](O)[#FFFFFF] any tile you wish to move to, and then select it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable[36] = "Good work.  Now [#108820]walk out into the hallway[#FFFFFF].  To do this, just select [#108820](A)[#FFFFFF] any tile you wish to move to, and then select it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		// Slots 37 to 40 are mouse, X, O and A forms of the speed hint. The touch form sits at
		// slot 6.
		Notification_LocalizationTable[37] = "[#00CC00]Helpful +2 HINT![#FFFFFF]\nYou can double the speed of the game at any time by holding a left click";
		Notification_LocalizationTable[38] = "[#00CC00]Helpful +2 HINT![#FFFFFF]\nYou can double the speed of the game at any time by holding the action button [#102088](X)[#FFFFFF].";
		Notification_LocalizationTable[39] = "[#00CC00]Helpful +2 HINT![#FFFFFF]\nYou can double the speed of the game at any time by holding the action button [#108820](O)[#FFFFFF].";
		Notification_LocalizationTable[40] = "[#00CC00]Helpful +2 HINT![#FFFFFF]\nYou can double the speed of the game at any time by holding the action button [#108820](A)[#FFFFFF].";
		// Slots 41 to 44 are mouse, X, O and A forms of the attack prompt. The touch form sits at
		// slot 1.
		Notification_LocalizationTable[41] = "Attacking an enemy is no different from walking or opening a door.  [#108820]Click on the enemy to select him[#FFFFFF], then [#108820]click on him again to confirm your attack[#FFFFFF].  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable[42] = "Attacking an enemy is no different from walking or opening a door.  [#102088]Move the cursor onto the enemy and press (X) to select him[#FFFFFF], then [#102088]press (X) on him again to confirm your attack[#FFFFFF].  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable[43] = "Attacking an enemy is no different from walking or opening a door.  [#108820]Move the cursor onto the enemy and press (O) to select him[#FFFFFF], then [#108820]press (O) on him again to confirm your attack[#FFFFFF].  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable[44] = "Attacking an enemy is no different from walking or opening a door.  [#108820]Move the cursor onto the enemy and press (A) to select him[#FFFFFF], then [#108820]press (A) on him again to confirm your attack[#FFFFFF].  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		
		// Slot 46 is the highest index written, which sets the table length of 47.
		Notification_LocalizationTable[46] = "Rotate the Camera to Get a Better View When Necessary.";
		
		
		//NOTIFICATION WITH SPELL
		Notification_LocalizationTable[8] = "Fascinating! You've unlocked a [#108820]new spell[#FFFFFF]!\nWelcome to [#19AAEE]Shockwave 101[#FFFFFF].\n[#19AAEE]Shockwave[#FFFFFF] is a Point Blank Area of Effect (PBAoE) ability.\nTo use it, [#882020]just select yourself with the spell active[#FFFFFF].\nCareful now, don't waste a turn...";

		
		//NOTIFICATION WHEN TRAP IS DETECTED
		Notification_LocalizationTable[9] = "What Joy! [#882010]Failston can detect and disarm traps[#FFFFFF]!\n\nWhen you select Failston, there will be a [#888833]Yellow Tile[#FFFFFF] on the ground.  This is a trap that he has detected.  Failston can detect traps up to [#888833]3 tiles away[#FFFFFF].";
		// Slots 9, 10 and 11 are three consecutive notes about trap detection. Slot 11 states the
		// 3-tile sensing range and 5-tile walking range as plain text; the numbers are not read
		// from game data.
		Notification_LocalizationTable[10] = "Important Note: Just because [#882010]Failston can detect traps[#FFFFFF], does [#883333]not[#FFFFFF] mean he'll stop your other characters from walking onto them.  So take note of what Failston can see before you move your other characters.";
		Notification_LocalizationTable[11] = "Failston also [#883333]will not automatically stop himself[#FFFFFF] from walking onto a trap, and even though he can sense traps 3 tiles away, he can walk up to 5 tiles, so be careful!";
		Notification_LocalizationTable[12] = "Congratulations! You've just joined [#882010]Failston's Party[#FFFFFF]!\n\nYes, it's probably less money to split up amongst the three of you, but hey, you can always use an extra helping hand, right?";
		// Slot 45 is written here, between 12 and 13, not after 44. Only its index matters for
		// lookup.
		Notification_LocalizationTable[45] = "Now they've gone and done it!\nBetter go and find a way to rescue them, Aegon.";
		Notification_LocalizationTable[13] = "Note: If anyone dies before you reunite the party, the level will restart.";
		Notification_LocalizationTable[14] = "The prisoner just joined the party! He's no adventurer like the rest of the gang, so you'll have to make sure he stay protected.";
		Notification_LocalizationTable[15] = "If the prisoner falls unconscious, you lose. Good day sir.";
		
	//NOTIFICATION UGUI	
		Notification_LocalizationTable_UGUI[0] = "Enemies that you can reach and attack will have a <color=#CC0000>red highlight</color> under them.  Enemies that you cannot reach will have no highlight.  However, you can still click on an enemy that you can't reach if you'd like to get some information about him.";
		// UGUI notifications. These use the same indexes and messages as the plain table, with
		// paired <color=#...></color> tags, so each coloured span is closed explicitly instead of
		// being followed by another colour tag.
		Notification_LocalizationTable_UGUI[1] = "Attacking an enemy is no different from walking or opening a door.  <color=#108820>Tap on the enemy to select him</color>, then <color=#108820>tap on him again to confirm your attack</color>.  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable_UGUI[2] = "In the bottom right is your ability that is currently active.  You will learn more abilities as the game progresses.  Each ability will be useful depending on the circumstance.  Don't be afraid to experiment!";
		// Slot 3 here carries an extra sentence that the plain table's slot 3 does not. The two
		// tables share indexes, but not every pair is word-for-word identical.
		Notification_LocalizationTable_UGUI[3] = "One final note: Roy has spells that can target your other characters, such as <color=#00CC00>'Heal'</color>.  When this is the case, the characters that can be healed will have <color=#00CC00>highlighted green</color> tiles.  You heal them by selecting them, then confirming.  You will not be able to switch to the selected character until you've healed, OR cycle by pressing on the arrows near the portraits below.\n\nNow go kick some Goblin ass.";
		Notification_LocalizationTable_UGUI[4] = "You're now in <color=#882010>Combat Mode</color>!\n\nIn Combat Mode, your party splits up and you can now control each character individually.  <color=#882010>Combat Mode is turn-based</color>.  There are a few things you need to know about combat mode before we let you go.";
		Notification_LocalizationTable_UGUI[5] = "<color=#10AABB>select a character</color> by tapping on him. When you <color=#10AABB>select a character</color>, the ground will <color=#10AABB>highlight blue</color>.  These are all the tiles that your currently selected character can walk to on his turn.  Go ahead and <color=#108820>walk around, </color>then <color=#108820>end your turn</color>.";
		Notification_LocalizationTable_UGUI[6] = "<color=#00CC00>Helpful +2 HINT!</color>\nYou can double the speed of the game at any time by pressing on the screen.";
		Notification_LocalizationTable_UGUI[7] = "Good work.  Now <color=#108820>walk out into the hallway</color>.  To do this, just click on any tile you wish to move to, and then click on it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		
	//NOTIFICATION FOR INTRO MOVIE
		Notification_LocalizationTable_UGUI[16] = "Welcome to <color=#882010>Dungeon Crawlers!</color>\n\nWe'll teach you everything you need to know as we go along.";
		Notification_LocalizationTable_UGUI[17] = "You can also tilt the camera by swiping with two fingers vertically (that means up and down).";
		Notification_LocalizationTable_UGUI[18] = "You can also tilt the camera by holding the right mouse button and moving the mouse vertically (that means up and down).";
		Notification_LocalizationTable_UGUI[19] = "You can also tilt the camera by closing the gamepad and swiping with two fingers vertically (that means up and down).";
		Notification_LocalizationTable_UGUI[20] = "If you don't like the way the camera works, you can switch to a more classic iOS style in the options.  You can rotate the camera like other apps, but you won't be able to tilt.";
		Notification_LocalizationTable_UGUI[21] = "Additionally, you may adjust the camera zoom level by scrolling the mouse wheel up and down.";
		Notification_LocalizationTable_UGUI[22] = "Additionally, you can zoom by sliding your finger along the touchpad";
		Notification_LocalizationTable_UGUI[23] = "Use one finger to move the camera around.  Now, <color=#108820>tap on the door</color> to select it.";
		Notification_LocalizationTable_UGUI[24] = "Use the arrow keys (or WASD) to move the camera around.  Now, <color=#108820>left click on the door</color> to select it.";
		Notification_LocalizationTable_UGUI[25] = "Use the gamepad to move the camera around.  Now, move the cursor to the door and press <color=#102088>(X)</color> to select it.";
		Notification_LocalizationTable_UGUI[26] = "Use the gamepad to move the camera around.  Now, move the cursor to the door and press <color=#108820>(O)</color> to select it.";
		Notification_LocalizationTable_UGUI[27] = "Use the gamepad to move the camera around.  Now, move the cursor to the door and press <color=#108820>(A)</color> to select it.";
		Notification_LocalizationTable_UGUI[28] = "Great! Now <color=#108820>tap the door again</color> to open it.";
		Notification_LocalizationTable_UGUI[29] = "Great! Now <color=#108820>left click the door again</color> to open it.";
		Notification_LocalizationTable_UGUI[30] = "Great! Now <color=#102088>Press (X) again</color> to open it.";
		Notification_LocalizationTable_UGUI[31] = "Great! Now <color=#108820>Press (O) again</color> to open it.";
		Notification_LocalizationTable_UGUI[32] = "Great! Now <color=#108820>Press (A) again</color> to open it.";
		Notification_LocalizationTable_UGUI[33] = "Good work.  Now <color=#108820>walk out into the hallway</color>.  To do this, just tap on any tile you wish to move to, and then tap on it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable_UGUI[34] = "Good work.  Now <color=#108820>walk out into the hallway</color>.  To do this, just select <color=#102088>(X)</color> any tile you wish to move to, and then select it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable_UGUI[35] = "Good work.  Now <color=#108820>walk out into the hallway</color>.  To do this, just select <color=#108820>(O)</color> any tile you wish to move to, and then select it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable_UGUI[36] = "Good work.  Now <color=#108820>walk out into the hallway</color>.  To do this, just select <color=#108820>(A)</color> any tile you wish to move to, and then select it again to confirm your selection.\n\nJust like opening a door! Wow this is easy!";
		Notification_LocalizationTable_UGUI[37] = "<color=#00CC00>Helpful +2 HINT!</color>\nYou can double the speed of the game at any time by holding a left click";
		Notification_LocalizationTable_UGUI[38] = "<color=#00CC00>Helpful +2 HINT!</color>\nYou can double the speed of the game at any time by holding the action button <color=#102088>(X)</color>.";
		Notification_LocalizationTable_UGUI[39] = "<color=#00CC00>Helpful +2 HINT!</color>\nYou can double the speed of the game at any time by holding the action button <color=#108820>(O)</color>.";
		Notification_LocalizationTable_UGUI[40] = "<color=#00CC00>Helpful +2 HINT!</color>\nYou can double the speed of the game at any time by holding the action button <color=#108820>(A)</color>.";
		Notification_LocalizationTable_UGUI[41] = "Attacking an enemy is no different from walking or opening a door.  <color=#108820>Click on the enemy to select him</color>, then <color=#108820>click on him again to confirm your attack</color>.  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable_UGUI[42] = "Attacking an enemy is no different from walking or opening a door.  <color=#102088>Move the cursor onto the enemy and press (X) to select him</color>, then <color=#102088>press (X) on him again to confirm your attack</color>.  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable_UGUI[43] = "Attacking an enemy is no different from walking or opening a door.  <color=#108820>Move the cursor onto the enemy and press (O) to select him</color>, then <color=#108820>press (O) on him again to confirm your attack</color>.  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		Notification_LocalizationTable_UGUI[44] = "Attacking an enemy is no different from walking or opening a door.  <color=#108820>Move the cursor onto the enemy and press (A) to select him</color>, then <color=#108820>press (A) on him again to confirm your attack</color>.  Before you confirm, an attack arrow will appear, giving you information about the attack.";
		
		// Slot 46 matches the plain table's 46, and as there, it is written before 8 to 15 and 45.
		Notification_LocalizationTable_UGUI[46] = "Rotate the Camera to Get a Better View When Necessary.";
		
		
		//NOTIFICATION WITH SPELL
		Notification_LocalizationTable_UGUI[8] = "Fascinating! You've unlocked a <color=#108820>new spell</color>!\nWelcome to <color=#19AAEE>Shockwave 101</color>.\n<color=#19AAEE>Shockwave</color> is a Point Blank Area of Effect (PBAoE) ability.\nTo use it, <color=#882020>just select yourself with the spell active</color>.\nCareful now, don't waste a turn...";

		
		//NOTIFICATION WHEN TRAP IS DETECTED
		Notification_LocalizationTable_UGUI[9] = "What Joy! <color=#882010>Failston can detect and disarm traps</color>!\n\nWhen you select Failston, there will be a <color=#888833>Yellow Tile</color> on the ground.  This is a trap that he has detected.  Failston can detect traps up to <color=#888833>3 tiles away</color>.";
		// Slots 10 to 15 and 45 below follow the same out-of-order placement as in the plain
		// table, so both tables end with identical index sets.
		Notification_LocalizationTable_UGUI[10] = "Important Note: Just because <color=#882010>Failston can detect traps</color>, does <color=#883333>not</color> mean he'll stop your other characters from walking onto them.  So take note of what Failston can see before you move your other characters.";
		Notification_LocalizationTable_UGUI[11] = "Failston also <color=#883333>will not automatically stop himself</color> from walking onto a trap, and even though he can sense traps 3 tiles away, he can walk up to 5 tiles, so be careful!";
		Notification_LocalizationTable_UGUI[12] = "Congratulations! You've just joined <color=#882010>Failston's Party</color>!\n\nYes, it's probably less money to split up amongst the three of you, but hey, you can always use an extra helping hand, right?";
		Notification_LocalizationTable_UGUI[45] = "Now they've gone and done it!\nBetter go and find a way to rescue them, Aegon.";
		Notification_LocalizationTable_UGUI[13] = "Note: If anyone dies before you reunite the party, the level will restart.";
		Notification_LocalizationTable_UGUI[14] = "The prisoner just joined the party! He's no adventurer like the rest of the gang, so you'll have to make sure he stay protected.";
		Notification_LocalizationTable_UGUI[15] = "If the prisoner falls unconscious, you lose. Good day sir.";
		
	//TUTORIAL
		Tutorial_LocalizationTable[0] = "To Rotate the Camera Left, Use Two Fingers and Swipe Right.";
		// Tutorial prompts in groups of three for slots 0 to 17. Slot 3k is the touch form, 3k+1
		// the keyboard or mouse form, and 3k+2 the gamepad form. For example, the second-tap
		// confirmation is group 4, so the mouse form is 3·4+1 = 13.
		Tutorial_LocalizationTable[1] = "To Rotate the Camera Left or Right, Press 'C' or 'Z'.";
		Tutorial_LocalizationTable[2] = "Press the Left Shoulder Button";
		Tutorial_LocalizationTable[3] = "Reverse Pinch to Zoom In";
		Tutorial_LocalizationTable[4] = "Use the Scroll Wheel to Zoom In";
		Tutorial_LocalizationTable[5] = "Insert console message here";
		Tutorial_LocalizationTable[6] = "Pinch to Zoom Out";
		Tutorial_LocalizationTable[7] = "Use the Scroll Wheel to Zoom Out";
		Tutorial_LocalizationTable[8] = "Insert console message here";
		Tutorial_LocalizationTable[9] = "Tap on This Tile.";
		Tutorial_LocalizationTable[10] = "To Walk, Simply Click the Tile you Wish to Walk to.\nClick on This Tile to Select it.";
		Tutorial_LocalizationTable[11] = "Move the Cursor Here and Press X";
		Tutorial_LocalizationTable[12] = "Now Tap on the Tile Again to Confirm.";
		Tutorial_LocalizationTable[13] = "Click on the Tile Again to Confirm.";
		Tutorial_LocalizationTable[14] = "Press X Again on This Tile to Walk There";
		Tutorial_LocalizationTable[15] = "To Rotate the Camera Left or Right, Twist Your Fingers on the Screen.";
		Tutorial_LocalizationTable[16] = "To Rotate the Camera Left or Right, Press 'C' or 'Z'.";
		Tutorial_LocalizationTable[17] = "Press the Left or Right Shoulder Button to Rotate the View.";
		// Slots 18 and 19 are single prompts shared by all inputs, not part of the three-way
		// groups.
		Tutorial_LocalizationTable[18] = "Select the Door.";
		Tutorial_LocalizationTable[19] = "Select the Door Again.";
		Tutorial_LocalizationTable[20] = "Great!";
		Tutorial_LocalizationTable[21] = "Good";
		// Slots 22 and 23 are a two-way pair, tap at 22 and click at 23, with no gamepad entry.
		Tutorial_LocalizationTable[22] = "Fantastic. Instead of two seperate Taps, you can also Double-Tap.";
		Tutorial_LocalizationTable[23] = "Fantastic. Instead of two seperate Clicks, you can also Double-Click.";
		
	//ABILITY WHEEL LABEL
		Label_LocalizationTable[0] = "Type: ";
		// Label fragments carry their own spacing and newlines so they can be joined directly with
		// numbers. For example, "Adds " + "2" + " Pts " + "to Defense" (slots 5, 9 and 6) reads
		// "Adds 2 Pts to Defense".
		Label_LocalizationTable[1] = "Range: ";
		Label_LocalizationTable[2] = "Damage: ";
		// Slot 3 is complete with its newline, while slot 2 ends in a space and expects a value
		// after it. The two are alternatives, not parts of one line.
		Label_LocalizationTable[3] = "Damage: None\n";
		Label_LocalizationTable[4] = "Fortify Defense";
		Label_LocalizationTable[5] = "Adds ";
		Label_LocalizationTable[6] = "to Defense";
		Label_LocalizationTable[7] = "Healing Effect: ";
		// Slot 8 begins with a space and ends with a newline, so "Range: " + "3" + " Tiles \n"
		// gives "Range: 3 Tiles " followed by a line break.
		Label_LocalizationTable[8] =" Tiles \n";
		Label_LocalizationTable[9] = " Pts ";
		
	//ABILITY WHEEL
		//NAMES
		AbilityWheel_LocalizationTable[0] = "Magic Missile";
		// Ability names, five per character: 0 to 4 Aegon, 5 to 9 Payter, 10 to 14 Roy and 15 to
		// 19 Failston, going by the descriptions written at 36 to 55. The name at index i pairs
		// with the description at i + 36.
		AbilityWheel_LocalizationTable[1] = "Shockwave";
		AbilityWheel_LocalizationTable[2] = "Fireball";
		AbilityWheel_LocalizationTable[3] = "Cone of Cold";
		AbilityWheel_LocalizationTable[4] = "Barrier";
		
		AbilityWheel_LocalizationTable[5] = "Slash";
		AbilityWheel_LocalizationTable[6] = "Cleave";
		AbilityWheel_LocalizationTable[7] = "Taunt";
		AbilityWheel_LocalizationTable[8] = "War Stomp";
		AbilityWheel_LocalizationTable[9] = "Charge";
		
		AbilityWheel_LocalizationTable[10] = "Pray for Healing";
		AbilityWheel_LocalizationTable[11] = "Pray for Damage";
		AbilityWheel_LocalizationTable[12] = "Pray for Recovery";
		AbilityWheel_LocalizationTable[13] = "Pray for Protection";
		AbilityWheel_LocalizationTable[14] = "Pray for Mass Healing";
		
		AbilityWheel_LocalizationTable[15] = "Chop";
		AbilityWheel_LocalizationTable[16] = "Disarm Traps";
		AbilityWheel_LocalizationTable[17] = "Whirlwind";
		AbilityWheel_LocalizationTable[18] = "Burning Ale";
		AbilityWheel_LocalizationTable[19] = "Drink Ale";
		
		//TYPES
		AbilityWheel_LocalizationTable[20] = "Ranged (Spell)";
		// Type labels at 20 to 35, sixteen entries. They are grouped 20 to 24, 25 to 28, 29 to 32
		// and 33 to 35, and are not one per ability name, so a name's type cannot be found by a
		// fixed offset from its index.
		AbilityWheel_LocalizationTable[21] = "Point Blank AoE (Spell)";
		AbilityWheel_LocalizationTable[22] = "Ranged AoE (Spell)";
		AbilityWheel_LocalizationTable[23] = "Frontal Burst (Spell)";
		AbilityWheel_LocalizationTable[24] = "Personal Shield (Spell)";
		
		AbilityWheel_LocalizationTable[25] = "Melee";
		AbilityWheel_LocalizationTable[26] = "Melee x3";
		AbilityWheel_LocalizationTable[27] = "Verbal Abuse";
		AbilityWheel_LocalizationTable[28] = "Charge (Duh)";
		
		AbilityWheel_LocalizationTable[29] = "Ranged Heal (Spell)";
		AbilityWheel_LocalizationTable[30] = "Ranged Cure (Spell)";
		AbilityWheel_LocalizationTable[31] = "Ranged Shield (Spell)";
		AbilityWheel_LocalizationTable[32] = "Ranged AoE Heal (Spell)";
		
		AbilityWheel_LocalizationTable[33] = "Special";
		AbilityWheel_LocalizationTable[34] = "Ranged";
		AbilityWheel_LocalizationTable[35] = "Heal";
		
		//DESCRIPTIONS
		AbilityWheel_LocalizationTable[36] = "Aegon's base attack fires a projectile towards a single target.  Magic Missiles have a high percentage chance of hitting and do high damage.  It is the best attack for normal circumstances.";
		// Descriptions at 36 to 55 line up with names at 0 to 19 by adding 36. For example,
		// Fireball at 2 pairs with 38, and Charge at 9 pairs with 45.
		AbilityWheel_LocalizationTable[37] = "Aegon slams his staff into the dungeon floor, unleashing a shockwave of arcane energies from his position.  This burst causes moderate damage and has a high chance of knocking enemies away.";
		AbilityWheel_LocalizationTable[38] = "This spell sends a massive fireball at it's victims, doing damage to multiple squares around it, and setting the main target on fire (Status Effect).  It does less damage to it's targets than a Magic Missile, but hits more targets.";
		AbilityWheel_LocalizationTable[39] = "Aegon blasts the area directly in front of him with bitter cold and shards of ice.  Enemies caught in this maelstrom are subjected to moderate damage and may freeze, causing additional damage and immobilizing them.";
		AbilityWheel_LocalizationTable[40] = "Aegon throws up a magical force barrier, protecting him from a moderate amount of damage.  Best used when Aegon is surrounded or moving in for a close range attack.";
		
		AbilityWheel_LocalizationTable[41] = "This is Payter's base attack. It affects the square directly in front of him and does moderate damage.";
		AbilityWheel_LocalizationTable[42] = "Similar to Payter's Slash attack, except it deals damage to the 3 squares directly in front of him.";
		AbilityWheel_LocalizationTable[43] = "Payter, worried about his mate being targeted by the enemy, calls out to his foe.  'Your Mother!' - he exclaims.  The foe, furious, now focuses his rage on Payter.";
		AbilityWheel_LocalizationTable[44] = "Payter heaves himself into the air, and lands with a monsterous 'thud'.  Enemies who surround him aren't directly damaged, but lose HP from the dust-up.  Additionally, their clogged lungs can cause a stun-like effect.";
		AbilityWheel_LocalizationTable[45] = "Payter focuses his rage on a single target, runs at it, and throws all his weight into the collision.  He's thrown his shoulder out on more than one occasion.";
		
		AbilityWheel_LocalizationTable[46] = "Roy's first spell allows him to heal himself or other party members.";
		AbilityWheel_LocalizationTable[47] = "Roy asks the ceiling to smite his enemies.";
		AbilityWheel_LocalizationTable[48] = "Roy's 3rd spell cures himself or other party members of up to 2 status effects.";
		AbilityWheel_LocalizationTable[49] = "Roy throws up a magical force barrier, protecting him or one of his friends from a moderate amount of damage.  Best used when combat begins on Payter or Failston to let them absorb more damage.";
		AbilityWheel_LocalizationTable[50] = "After much prayer and the occasional Tee-bow, Roy can now ask for more help from the ceiling, effectively healing a large area rather than a specific target.";
		
		AbilityWheel_LocalizationTable[51] = "Due to his drunken nature, Failston's first attack often misses or does too little damage.  Chop is a straight-up melee attack.";
		AbilityWheel_LocalizationTable[52] = "Use this ability to disarm traps";
		AbilityWheel_LocalizationTable[53] = "Failston gathers his strength and spins around in a drunken stupor, occasionally hitting enemy targets.";
		AbilityWheel_LocalizationTable[54] = "We never thought we'd see the day that Failston would throw away ale.  This must be an important situation (or really, really bad ale).";
		AbilityWheel_LocalizationTable[55] = "Ahhhhhh! That hit the spot!  Failston's final ability is just what the doctor most likely didn't order; a classic lager, a fine pint indeed.  The stuff legends drink from.";
		
	//DEFEND 
		AbilityWheel_LocalizationTable[56] = "Defend";
		// The defend name at 56 and its description at 57 sit after all four character groups,
		// outside the +36 pairing used for the other abilities.
		AbilityWheel_LocalizationTable[57] = "Causes the selected unit to defend until another action is taken.  Defending increases the defense stat by 2 for the duration.";
		
		
		
	//ENEMY ATTACKS
		//NAMES
		EnemyAttacks_LocalizationTable[0] = "Tragic Missile";
		// Enemy attack names in one flat run from 0 to 68, grouped by blank lines. Some names also
		// appear in the ability table (Slash, Fireball). The two live in separate arrays, so each
		// is edited independently.
		EnemyAttacks_LocalizationTable[1] = "Sonic Boom";
		EnemyAttacks_LocalizationTable[2] = "Pyresphere";
		EnemyAttacks_LocalizationTable[3] = "Spiral of Sleet";
		EnemyAttacks_LocalizationTable[4] = "Stick It Up Your...";
		
		EnemyAttacks_LocalizationTable[5] = "Regal Backhand";
		EnemyAttacks_LocalizationTable[6] = "Royal Wail";
		EnemyAttacks_LocalizationTable[7] = "Queen's Kiss";
		
		EnemyAttacks_LocalizationTable[8] = "Slash";
		EnemyAttacks_LocalizationTable[9] = "Queen's Gambit";
		EnemyAttacks_LocalizationTable[10] = "Bone Claw";
		
		EnemyAttacks_LocalizationTable[11] = "Tail Swipe";
		EnemyAttacks_LocalizationTable[12] = "Dire Flame";
		EnemyAttacks_LocalizationTable[13] = "Take to the Sky";
		EnemyAttacks_LocalizationTable[14] = "Blade Slam";
		EnemyAttacks_LocalizationTable[15] = "Massacre";
		
		EnemyAttacks_LocalizationTable[16] = "Pain Reflection";
		EnemyAttacks_LocalizationTable[17] = "Death Mace 3K";
		
		EnemyAttacks_LocalizationTable[18] = "Death Mace 3001";
		EnemyAttacks_LocalizationTable[19] = "Scream";
		
		EnemyAttacks_LocalizationTable[20] = "Lich Slap";
		EnemyAttacks_LocalizationTable[21] = "Pyro Blast";
		EnemyAttacks_LocalizationTable[22] = "Stone Claws";
		EnemyAttacks_LocalizationTable[23] = "Inferno Blast";
		
		EnemyAttacks_LocalizationTable[24] = "Twisted Arrow";
		EnemyAttacks_LocalizationTable[25] = "Poisoned Arrow";
		// The same word as ability slot 2 but stored in this table. Changing one does not change
		// the other.
		EnemyAttacks_LocalizationTable[26] = "Fireball";
		EnemyAttacks_LocalizationTable[27] = "Lightning Bolt";
		EnemyAttacks_LocalizationTable[28] = "Nerd Rage";
		
		EnemyAttacks_LocalizationTable[29] = "Double Slice";
		EnemyAttacks_LocalizationTable[30] = "All or Nothing Stab";
		
		EnemyAttacks_LocalizationTable[31] = "Poisoned Blades";
		
		EnemyAttacks_LocalizationTable[32] = "Slushy Spit";
		EnemyAttacks_LocalizationTable[33] = "Chomp";
		EnemyAttacks_LocalizationTable[34] = "Goopy Spit";
		EnemyAttacks_LocalizationTable[35] = "Ember Spit";
		
		EnemyAttacks_LocalizationTable[36] = "Death Pillar";
		EnemyAttacks_LocalizationTable[37] = "Pestilence";
		EnemyAttacks_LocalizationTable[38] = "Lightning Storm";
		EnemyAttacks_LocalizationTable[39] = "Bursting Shadows";
		
		EnemyAttacks_LocalizationTable[40] = "Mummify";
		EnemyAttacks_LocalizationTable[41] = "Chilling Curse";
		
		EnemyAttacks_LocalizationTable[42] = "Giant Club";
		
		EnemyAttacks_LocalizationTable[43] = "Grasping Slime";
		EnemyAttacks_LocalizationTable[44] = "Reaching Acid";
		EnemyAttacks_LocalizationTable[45] = "Paralyzing Slime";
		
		EnemyAttacks_LocalizationTable[46] = "Bow and Arrow";
		EnemyAttacks_LocalizationTable[47] = "Bone Chilling Shot";
		EnemyAttacks_LocalizationTable[48] = "Scythe";
		EnemyAttacks_LocalizationTable[49] = "Embalming Fluid";
		
		EnemyAttacks_LocalizationTable[50] = "Acid Trap";
		EnemyAttacks_LocalizationTable[51] = "Falling Rock";
		EnemyAttacks_LocalizationTable[52] = "Fire Trap";
		EnemyAttacks_LocalizationTable[53] = "Ice Trap";
		EnemyAttacks_LocalizationTable[54] = "Impale";
		
		EnemyAttacks_LocalizationTable[55] = "Spectral Echo";
		EnemyAttacks_LocalizationTable[56] = "Lightning Arc";
		EnemyAttacks_LocalizationTable[57] = "Lightning Blast";
		EnemyAttacks_LocalizationTable[58] = "Acid Splash";
		
		EnemyAttacks_LocalizationTable[59] = "Hot Foot";
		EnemyAttacks_LocalizationTable[60] = "Ice Patch";
		
		EnemyAttacks_LocalizationTable[61] = "Rat Tenderizer";
		EnemyAttacks_LocalizationTable[62] = "Rat Skewers";
		
		EnemyAttacks_LocalizationTable[63] = "Look Out Below!";
		EnemyAttacks_LocalizationTable[64] = "Chilling Fog";
		
		EnemyAttacks_LocalizationTable[65] = "Flame Jets";
		EnemyAttacks_LocalizationTable[66] = "Spike Trap";
		EnemyAttacks_LocalizationTable[67] = "Loose Ceiling Tile";
		
		// Slot 68 is the last index, matching the table length of 69.
		EnemyAttacks_LocalizationTable[68] = "Acid Explosion";
		
	//MESSAGES
		CombatMessage_LocalizationTable[0] = "himself";
		// Combat message fragments. Leading and trailing spaces are part of the stored strings, so
		// text built from these pieces gets its spacing from the table. For example, a name
		// followed by " stole ", a number and " GOLD" reads "... stole 50 GOLD".
		CombatMessage_LocalizationTable[1] = " with ";
		CombatMessage_LocalizationTable[2] = " for ";
		// Slot 3 differs from slot 2 only by having no leading space, for text that starts a line
		// or follows something that already ends in a space.
		CombatMessage_LocalizationTable[3] = "for ";
		CombatMessage_LocalizationTable[4] = " of ";
		CombatMessage_LocalizationTable[5] = " is";
		CombatMessage_LocalizationTable[6] = " has been ";
		CombatMessage_LocalizationTable[7] = " absorbed";
		CombatMessage_LocalizationTable[8] = " stole ";
		CombatMessage_LocalizationTable[9] = " status effects!";
		CombatMessage_LocalizationTable[10] = " status effect!";
		CombatMessage_LocalizationTable[11] = " damage!";
		CombatMessage_LocalizationTable[12] = " and unable to act!";
		CombatMessage_LocalizationTable[13] = " adopts a defensive posture.";
		CombatMessage_LocalizationTable[14] = " turns!";
		CombatMessage_LocalizationTable[15] = " has died!";
		CombatMessage_LocalizationTable[16] = " Attack!";
		CombatMessage_LocalizationTable[17] = " MISSED ";
		CombatMessage_LocalizationTable[18] = " CURED ";
		CombatMessage_LocalizationTable[19] = " SHIELDED ";
		
		// Slots 20 to 22 have no leading space, while the similar words at 23 to 26 do. POISONED
		// appears at both 22 and 26, and the two are not interchangeable where the leading space
		// matters.
		CombatMessage_LocalizationTable[20] = "IGNITED";
		CombatMessage_LocalizationTable[21] = "FROZEN";
		CombatMessage_LocalizationTable[22] = "POISONED";
		
		
		CombatMessage_LocalizationTable[23] = " STUNNED";
		CombatMessage_LocalizationTable[24] = " BURNS";
		CombatMessage_LocalizationTable[25] = " FREEZES";
		CombatMessage_LocalizationTable[26] = " POISONED";
		CombatMessage_LocalizationTable[27] = " GOLD";
		CombatMessage_LocalizationTable[28] = " STEALS LIFE ";
		CombatMessage_LocalizationTable[29] = " HP!";
		CombatMessage_LocalizationTable[30] = " RESTORES ";
		CombatMessage_LocalizationTable[31] = " BUFFS ";
		CombatMessage_LocalizationTable[32] = " MOVE ";
		
		
		CombatMessage_LocalizationTable[33] = " ATTACK ";
		CombatMessage_LocalizationTable[34] = " HEALED ";
		CombatMessage_LocalizationTable[35] = " HIT ";
		// Slot 36 is a lowercase suffix with no space, so it attaches directly to a number, as in
		// "25xp".
		CombatMessage_LocalizationTable[36] = "xp";
		
		// Slots 37 to 53 are short labels and headings. Unlike the fragments above, they carry no
		// surrounding spaces.
		CombatMessage_LocalizationTable[37] = "Repeated Anguish";
		CombatMessage_LocalizationTable[38] = "Stole Gold";
		CombatMessage_LocalizationTable[39] = "+1 Attack";
		
		CombatMessage_LocalizationTable[40] = "Poison";
		CombatMessage_LocalizationTable[41] = "Ignite";
		CombatMessage_LocalizationTable[42] = "Freeze";
		CombatMessage_LocalizationTable[43] = "Stunned";
		CombatMessage_LocalizationTable[44] = "Cured!";
		
		// Slots 45 to 52 come in pairs: a one-word heading at the odd index and a suffix at the
		// even index that begins with a space so it can follow a name. Unstun, thaw, douse and
		// antidote follow that order.
		CombatMessage_LocalizationTable[45] = "Unstunned!";
		CombatMessage_LocalizationTable[46] = " is no longer stunned!";
		CombatMessage_LocalizationTable[47] = "Thawed!";
		CombatMessage_LocalizationTable[48] = " is no longer frozen!";
		CombatMessage_LocalizationTable[49] = "Doused!";
		CombatMessage_LocalizationTable[50] = " is no longer ignited!";
		CombatMessage_LocalizationTable[51] = "Antidote!";
		CombatMessage_LocalizationTable[52] = " is no longer poisoned!";
		
		CombatMessage_LocalizationTable[53] = "Taunt";
		
		CombatMessage_LocalizationTable[54] = "Miss!";
		CombatMessage_LocalizationTable[55] = " has successfully disarmed the trap!";
		CombatMessage_LocalizationTable[56] = "A trap";
		CombatMessage_LocalizationTable[57] = "is not an attack.";
		
		// Slots 58 to 63 are short notices without surrounding spaces, so they display on their
		// own.
		CombatMessage_LocalizationTable[58] = "You are Stunned";
		CombatMessage_LocalizationTable[59] = "Action Used This Turn";
		CombatMessage_LocalizationTable[60] = "Unreachable";
		CombatMessage_LocalizationTable[61] = "Hit";
		CombatMessage_LocalizationTable[62] = "Pts Damage";
		CombatMessage_LocalizationTable[63] = "No Damage Possible";
		
		// Slots 64 to 71 are effect labels. Slots 69 and 70 start with a space, so they can follow
		// a number.
		CombatMessage_LocalizationTable[64] = "Knockback";
		CombatMessage_LocalizationTable[65] = "+2 Defense";
		CombatMessage_LocalizationTable[66] = "Steal Gold";
		CombatMessage_LocalizationTable[67] = "Steal Life";
		CombatMessage_LocalizationTable[68] = "Restore Attack";
		CombatMessage_LocalizationTable[69] = " Move";
		CombatMessage_LocalizationTable[70] = " Attack";
		CombatMessage_LocalizationTable[71] = "Disarmed";
		
		// Slot 72 is a full paragraph shown on a character's first death, unlike the fragments
		// elsewhere in this table.
		CombatMessage_LocalizationTable[72] = "Uh oh! One of your players has died! Not to worry. When a character dies, he is simply unconscious for the rest of the level. He will gain no XP until he is revived in the following level.";
		
		// Slots 73 to 82 describe barricades and pressure plates. Slots 76 and 82 hold the same
		// sentence in separate slots.
		CombatMessage_LocalizationTable[73] = "The barricade has been destroyed!";
		CombatMessage_LocalizationTable[74] = "The barricade shudders and weakens.";
		CombatMessage_LocalizationTable[75] = "The pressure plate activates with a soft click.";
		CombatMessage_LocalizationTable[76] = "The pressure plate activates, but nothing happens!";
		CombatMessage_LocalizationTable[77] = "The pressure plate activates, spraying acid!";
		CombatMessage_LocalizationTable[78] = "The acid trap";
		CombatMessage_LocalizationTable[79] = "Acid Spray";
		CombatMessage_LocalizationTable[80] = "The pressure plate activates, overloading the system!";
		CombatMessage_LocalizationTable[81] = "The pressure plate activates, triggering an energy cage!";
		CombatMessage_LocalizationTable[82] = "The pressure plate activates, but nothing happens!";
		
		CombatMessage_LocalizationTable[83] = "Bolstered by the Queen, Payter refuses to go down!";
		
		// Slots 85 to 87 each contain \n to put the restart instruction on its own line. Slot 96
		// repeats the text of 87.
		CombatMessage_LocalizationTable[85] = "Everyone has died.\nTap to restart encounter";
		CombatMessage_LocalizationTable[86] = "One of your players has died.\nTap to restart encounter";
		CombatMessage_LocalizationTable[87] = "The object of your mission has fallen in battle.\nTap to restart encounter";
		CombatMessage_LocalizationTable[88] = "This player is stunned and unable to act.";
		CombatMessage_LocalizationTable[89] = "This player has already attacked this turn.";
		CombatMessage_LocalizationTable[91] = "You cannot heal an enemy.";
		CombatMessage_LocalizationTable[92] = "Current selection is unreachable.";
		CombatMessage_LocalizationTable[93] = "The acid spray has destroyed D.K. Shyamalan's armor!";
		CombatMessage_LocalizationTable[94] = "The acid spray eats away at D.K. Shyamalan's armor!";
		CombatMessage_LocalizationTable[95] = "Phylactery";
		CombatMessage_LocalizationTable[96] = "The object of your mission has fallen in battle.\nTap to restart encounter";
		
		// Slot 97 is the last index, matching the table length of 98.
		CombatMessage_LocalizationTable[97]= "The teleporter is blocked on the other side.";
		
		//Store_LocalizationTable
		Store_LocalizationTable[0] = "1000 Gold: 0.99$";
		// Store offers are fixed display strings with the gold amount and price written into the
		// text. Nothing in this class derives them from data, so changing an offer means editing
		// the string itself.
		Store_LocalizationTable[1] = "7500 Gold: 4.99$";
		Store_LocalizationTable[2] = "20,000 Gold: 9.99$";
		Store_LocalizationTable[3] = "50,000 Gold: 19.99$";
		Store_LocalizationTable[4] = "200,000 Gold: 49.99$";
		
	//MENU
		
		Menu_LocalizationTable[0] = "Stats";
		// Character sheet labels at 0 to 12. Most end with a colon, so a value is expected to
		// follow.
		Menu_LocalizationTable[1] = "Level:";
		Menu_LocalizationTable[2] = "HP:";
		Menu_LocalizationTable[3] = "Strength:";
		Menu_LocalizationTable[4] = "XP:";
		Menu_LocalizationTable[5] = "Move:";
		Menu_LocalizationTable[6] = "Defense:";
		Menu_LocalizationTable[7] = "Equipped Weapon:";
		Menu_LocalizationTable[8] = "Available Weapons";
		Menu_LocalizationTable[9] = "Available Armor";
		Menu_LocalizationTable[10] = "Available Potions";
		Menu_LocalizationTable[11] = "Miscellaneous";
		Menu_LocalizationTable[12] = "Equipped Armor:";
		
		// Help and control labels at 13 to 31. Several begin with "- " because they follow a key
		// or icon name.
		Menu_LocalizationTable[13] = "Help";
		Menu_LocalizationTable[14] = "- Rotate Camera";
		Menu_LocalizationTable[15] = "Camera Controls";
		
		Menu_LocalizationTable[16] = "Keyboard Shortcuts";
		Menu_LocalizationTable[17] = "Esc - Pause";
		Menu_LocalizationTable[18] = "F - Inventory";
		Menu_LocalizationTable[19] = "Tab - Switch Players";
		Menu_LocalizationTable[20] = "R - Switch Ability";
		Menu_LocalizationTable[21] = "Space - End Turn";
		Menu_LocalizationTable[22] = "- Move Camera";
		Menu_LocalizationTable[23] = "WASD";
		Menu_LocalizationTable[24] = "Back";
		Menu_LocalizationTable[25] = "- Tilt Camera";
		Menu_LocalizationTable[26] = "- Reset Camera";
		Menu_LocalizationTable[27] = "- End Turn";
		Menu_LocalizationTable[28] = "- Inventory";
		Menu_LocalizationTable[29] = "- Pause Game";
		Menu_LocalizationTable[30] = "The HUD";
		Menu_LocalizationTable[31] = "- Target Info";
		
		Menu_LocalizationTable[32] = "Tips & Tricks";
		// Tips text at 33 to 40. It uses the same bracketed tag style as the notifications, but
		// the base colour tag after each highlight differs from the notification tables, so tags
		// should not be copied between tables unchanged.
		Menu_LocalizationTable[33] = "[#850C0C]Dungeon Crawlers[#000000] is a turn-based tactics game.  During your turn, you may move all of your characters and attack one time with them.  Unlike other turn-based games, you may move/attack, attack/move, or move/attack/move.  When you are finished with your actions, tap the 'End Turn' button.";
		Menu_LocalizationTable[34] = "[#850C0C]- To switch players,[#000000] simply click on the player you want to switch to, or click on the portrait in the bottom left corner to bring up the player wheel";
		Menu_LocalizationTable[35] = "[#850C0C]- To switch abilities, [#000000]click on the ability button in the lower right corner.  This will bring up an ability wheel with descriptions of each ability.";
		Menu_LocalizationTable[36] = "[#850C0C]- To Move Your Character, [#000000]simply click on any [#0C0C85]blue-highlighted[#000000] square to select that square, then click again to confirm.";
		Menu_LocalizationTable[37] = "[#850C0C]- To Attack An Enemy, [#000000]simply click on any enemy with a [#850C0C]red-highlighted[#000000] square beneath him to select that enemy, then click again to confirm.";
		Menu_LocalizationTable[38] = "[#0C850C]- To Heal/Cure with Roy, [#000000]click on Roy and bring up a heal/cure ability.  Any friendly character with a [#0C850C]green-highlighted[#000000] square beneath him can be healed/cured.  Tap on that character to select him, and tap again to confirm.";
		Menu_LocalizationTable[39] = "[#850C0C]- Occasionaly, you will find new equipment! [#000000]To equip it, tap on the inventory button, then select 'Weapon' or 'Armor' to bring up your inventory and select the item in question to equip it.";
		Menu_LocalizationTable[40] = "[#850C0C]- Occasionally, you will find potions! [#000000]Potions have many uses, including healing, increasing movement range, curing status effects, increasing strength, etc.  Using a potion does not effect your attack per turn.  To use a potion, tap on the inventory button and click the 'potion' tab.  Then find the potion you want to use and tap on it.";
		Menu_LocalizationTable[41] = "- Payter is a tank.  This means he can take a lot of damage but doesn't dish much in return.  Keep him up on the front lines to protect the weaker characters.";
		Menu_LocalizationTable[42] = "- Aegon is an Alchemist.  He has the most powerful attacks of the group, with decent range, and middle of the road health.  He can take some hits but try to keep him back";
		Menu_LocalizationTable[43] = "- Roy is a healer.  He is very weak.  Keep him back and healing the other characters.";
		
		// Slot 44 is a confirmation question, and 45 and 46 are its styled No and Yes answers.
		// Plain Yes and No also exist at 54 and 55.
		Menu_LocalizationTable[44] = "This will clear all saves.  Are you sure?";
		// Menu buttons colour their first letter with one tag and the rest of each word with
		// another, so every styled word contains two tags.
		Menu_LocalizationTable[45] = "[#850C0C]N[#4A2609]o";
		Menu_LocalizationTable[46] = "[#850C0C]Y[#4A2609]es";
		
		// The difficulty buttons are not stored in difficulty order: 47 Easy, 48 Hard, 49 Medium,
		// 51 Stupid Hard, with the heading at 50. 47 + n would not give the nth level up. The
		// display strings at 132 to 135 are in ascending order.
		Menu_LocalizationTable[47] = "[#850C0C]E[#4A2609]asy";
		Menu_LocalizationTable[48] = "[#850C0C]H[#4A2609]ard";
		Menu_LocalizationTable[49] = "[#850C0C]M[#4A2609]edium";
		Menu_LocalizationTable[50] = "Select Difficulty";
		Menu_LocalizationTable[51] = "[#850C0C]S[#4A2609]tupid [#850C0C]H[#4A2609]ard";
		
		Menu_LocalizationTable[52] = "Select the Save Game You Wish to Load";
		Menu_LocalizationTable[53] = "Credits";
		Menu_LocalizationTable[54] = "Yes";
		Menu_LocalizationTable[55] = "No";
		Menu_LocalizationTable[56] = "It Costs:";
		// Slot 57 is the not-enough-gold prompt, while 56 and 58 are the cost and balance labels
		// around it.
		Menu_LocalizationTable[57] = "You don't have enough Gold! Would you like to purchase more?";
		Menu_LocalizationTable[58] = "You Have:";
		
		Menu_LocalizationTable[59] = "Level Select";
		Menu_LocalizationTable[60] = "Select";
		Menu_LocalizationTable[61] = "[#850C0C]L[#4A2609]oading...";
		
		Menu_LocalizationTable[62] = "More Games from Jalronia";
		Menu_LocalizationTable[63] = "[#850C0C]S[#4A2609]elect [#850C0C]L[#4A2609]evel";
		Menu_LocalizationTable[64] = "[#850C0C]L[#4A2609]oad [#850C0C]G[#4A2609]ame";
		Menu_LocalizationTable[65] = "[#850C0C]N[#4A2609]ew [#850C0C]G[#4A2609]ame";
		Menu_LocalizationTable[66] = "[#850C0C]C[#4A2609]redits";
		Menu_LocalizationTable[67] = "Main Menu\t";
		Menu_LocalizationTable[68] = "[#850C0C]M[#4A2609]ore [#850C0C]G[#4A2609]ames";
		Menu_LocalizationTable[69] = "[#850C0C]P[#4A2609]lay [#850C0C]G[#4A2609]ame";
		Menu_LocalizationTable[70] = "[#850C0C]O[#4A2609]ptions";
		Menu_LocalizationTable[71] = "[#850C0C]Q[#4A2609]uit";
		Menu_LocalizationTable[72] = "[#850C0C]S[#4A2609]tore";
		
		Menu_LocalizationTable[73] = "[#850C0C]P[#4A2609]urchase [#850C0C]C[#4A2609]omplete!";
		
		Menu_LocalizationTable[74] = "Purchase";
		Menu_LocalizationTable[75] = "Cancel";
		Menu_LocalizationTable[76] = "[#850C0C]P[#4A2609]urchase [#850C0C]F[#4A2609]ailed!";
		Menu_LocalizationTable[77] = "Store";
		Menu_LocalizationTable[78] = "Effect";
		Menu_LocalizationTable[79] = "Name";
		Menu_LocalizationTable[80] = "Price";
		Menu_LocalizationTable[81] = "[#850C0C]A[#4A2609]rmor";
		Menu_LocalizationTable[82] = "FREE GOLD!";
		Menu_LocalizationTable[83] = "[#850C0C]B[#4A2609]uy [#850C0C]G[#4A2609]old!";
		Menu_LocalizationTable[84] = "[#850C0C]P[#4A2609]otions";
		Menu_LocalizationTable[85] = "[#850C0C]W[#4A2609]eapons";
		Menu_LocalizationTable[86] = "App store is currently unavailable :-(";
		Menu_LocalizationTable[87] = "[#850C0C]S[#4A2609]orry!";
		Menu_LocalizationTable[88] = "TapJoy servers are currently unavailable. Please try your request later!";
		Menu_LocalizationTable[89] = "v1.1.2";
		Menu_LocalizationTable[90] = "Warning. You are running on an iPad 1. This device has limited resources.  It shouldn't crash, but in the event that you are experiencing consistent crashes, please close all other apps that are open, and reboot the device.";
		
		// Slots 91, 93 and 94 are option names ending with a colon, and 92 is the plain heading
		// between them.
		Menu_LocalizationTable[91] = "[#850C0C]M[#4A2609]usic:";
		Menu_LocalizationTable[92] = "Options";
		Menu_LocalizationTable[93] = "[#850C0C]S[#4A2609]ound [#850C0C]E[#4A2609]ffects:";
		Menu_LocalizationTable[94] = "[#850C0C]T[#4A2609]ransparent [#850C0C]W[#4A2609]alls:";
		
		Menu_LocalizationTable[95] = "Tap to Continue";
		
		// Slots 96 and 97 are two parts of the end-turn warning, a statement followed by a
		// question.
		Menu_LocalizationTable[96] = "There are players who have not acted!";
		Menu_LocalizationTable[97] = "End your turn?";
		
		Menu_LocalizationTable[98] = "In the chest you discover:";
		
		Menu_LocalizationTable[99] = "Couldn't Drink Potion! You are at full health";
		Menu_LocalizationTable[100] = "Can't Drink This Because...";
		
		Menu_LocalizationTable[101] = "Current";
		Menu_LocalizationTable[102] = "[#850C0C]D[#4A2609]uration:";
		Menu_LocalizationTable[103] = "2 Turns";
		Menu_LocalizationTable[104] = "[#850C0C]E[#4A2609]ffect:";
		
		
		// Slots 105 to 108 are mode banners: a title at the odd slot followed by its bracketed
		// mode name.
		Menu_LocalizationTable[105] = "Combat!";
		Menu_LocalizationTable[106] = "(Turn Based Mode)";
		Menu_LocalizationTable[107] = "Area Cleared!";
		Menu_LocalizationTable[108] = "(Free Move Mode)";
		// Slots 109 to 116 are the level summary labels. 113 and 114 are the heading and continue
		// prompt among them.
		Menu_LocalizationTable[109] = "[#850C0C]D[#4A2609]amage [#850C0C]D[#4A2609]ispensed:";
		Menu_LocalizationTable[110] = "[#850C0C]D[#4A2609]amage [#850C0C]A[#4A2609]ssuaged:";
		Menu_LocalizationTable[111] = "[#850C0C]D[#4A2609]amage [#850C0C]S[#4A2609]ubsumed:";
		Menu_LocalizationTable[112] = "[#850C0C]G[#4A2609]old [#850C0C]A[#4A2609]ccrued:";
		Menu_LocalizationTable[113] = "[#850C0C]L[#4A2609]evel [#850C0C]C[#4A2609]omplete!";
		Menu_LocalizationTable[114] = "Tap Anywhere to Continue";
		Menu_LocalizationTable[115] = "[#850C0C]S[#4A2609]ecrets [#850C0C]U[#4A2609]nearthed:";
		Menu_LocalizationTable[116] = "[#850C0C]X[#4A2609]P [#850C0C]G[#4A2609]rossed:";
		Menu_LocalizationTable[117] = "[#850C0C]H[#4A2609]elp";
		// Pause menu entries at 118 to 126, with 123 as the plain restart heading above its two
		// styled choices.
		Menu_LocalizationTable[118] = "Paused";
		Menu_LocalizationTable[119] = "[#850C0C]S[#4A2609]ave and [#850C0C]Q[#4A2609]uit to [#850C0C]M[#4A2609]ain";
		Menu_LocalizationTable[120] = "[#850C0C]R[#4A2609]estart [#850C0C]L[#4A2609]evel";
		Menu_LocalizationTable[121] = "[#850C0C]R[#4A2609]esume";
		Menu_LocalizationTable[122] = "[#850C0C]Q[#4A2609]uitting...";
		Menu_LocalizationTable[123] = "Restart";
		Menu_LocalizationTable[124] = "[#850C0C]R[#4A2609]estart from [#850C0C]L[#4A2609]ast [#850C0C]E[#4A2609]ncounter";
		Menu_LocalizationTable[125] = "[#850C0C]R[#4A2609]estart [#850C0C]L[#4A2609]evel from [#850C0C]B[#4A2609]eginning";
		Menu_LocalizationTable[126] = "[#850C0C]R[#4A2609]estarting...";
		
		Menu_LocalizationTable[127] = "[#850C0C]S[#4A2609]aving...";
		Menu_LocalizationTable[128] = "[#850C0C]F[#4A2609]og of [#850C0C]W[#4A2609]ar:";
		
		Menu_LocalizationTable[129] = "[#850C0C]R[#4A2609]estart [#850C0C]T[#4A2609]utorial";
		
		Menu_LocalizationTable[130] = "WARNING: This potion is a consumable! It will be gone forever if you use it.";
		
		Menu_LocalizationTable[131] = "End  T u r n";
		
		// Slots 132 to 135 run Easy, Medium, Hard and Stupid Hard in ascending order, unlike the
		// buttons at 47 to 51.
		Menu_LocalizationTable[132] = "[#850C0C]D[#4A2609]ifficulty: Easy";
		Menu_LocalizationTable[133] = "[#850C0C]D[#4A2609]ifficulty: Medium";
		Menu_LocalizationTable[134] = "[#850C0C]D[#4A2609]ifficulty: Hard";
		Menu_LocalizationTable[135] = "[#850C0C]D[#4A2609]ifficulty: Stupid Hard";
		
		// Slots 136 and 137 are the two camera style settings, one string per state.
		Menu_LocalizationTable[136] = "[#850C0C]C[#4A2609]amera [#850C0C]S[#4A2609]tyle: Free";
		Menu_LocalizationTable[137] = "[#850C0C]C[#4A2609]amera [#850C0C]S[#4A2609]tyle: Classic iOS";
		
		Menu_LocalizationTable[138] = "The most important member of the Dungeon Crawlers team.";
		
		// Slots 139 to 183 are short item and effect labels, mostly single words or abbreviations
		// used in compact item views.
		Menu_LocalizationTable[139] = "Group";
		Menu_LocalizationTable[140] = "MAX";
		Menu_LocalizationTable[141] = "Equipped";
		Menu_LocalizationTable[142] = "Strength";
		Menu_LocalizationTable[143] = "Defense";
		Menu_LocalizationTable[144] = "Speed";
		Menu_LocalizationTable[145] = "Foritfy Health";
		Menu_LocalizationTable[146] = "Unstuns";
		
		Menu_LocalizationTable[147] = "Healing";
		Menu_LocalizationTable[148] = "Instant";
		Menu_LocalizationTable[149] = "Current Health";
		Menu_LocalizationTable[150] = "Currently at Full Health!";
		
		Menu_LocalizationTable[151] = "Stats Cured";
		Menu_LocalizationTable[152] = "Current No. Status Effects:";
		Menu_LocalizationTable[153] = "Not afflicted!";
		Menu_LocalizationTable[154] = "Number of Effects: ";
		Menu_LocalizationTable[155] = "Instant";
		Menu_LocalizationTable[156] = "Current Flask Effect:";
		Menu_LocalizationTable[157] = "Can't drink this because...";
		Menu_LocalizationTable[158] = " Turns";
		
		// Slots 159 to 183 include abbreviated stat and effect names. Each is a separate slot, so
		// changing a short form here does not affect the long forms at 142 to 147.
		Menu_LocalizationTable[159] = "HP";
		Menu_LocalizationTable[160] = "Status Effects";
		Menu_LocalizationTable[161] = "Str";
		Menu_LocalizationTable[162] = "Def";
		Menu_LocalizationTable[163] = "Move";
		Menu_LocalizationTable[164] = "Health";
		Menu_LocalizationTable[165] = "Removes Freeze";
		Menu_LocalizationTable[166] = "Removes Fire";
		Menu_LocalizationTable[167] = "Removes Poison";
		Menu_LocalizationTable[168] = "Ign";
		Menu_LocalizationTable[169] = "Frz";
		Menu_LocalizationTable[170] = "Psn";
		Menu_LocalizationTable[171] = "Stun";
		Menu_LocalizationTable[172] = "Trn";
		Menu_LocalizationTable[173] = "Gold";
		Menu_LocalizationTable[174] = "Life Steal";
		Menu_LocalizationTable[175] = "Restore Atk";
		Menu_LocalizationTable[176] = "Push";
		Menu_LocalizationTable[177] = "Double Atk";
		Menu_LocalizationTable[178] = "Buff Mov";
		Menu_LocalizationTable[179] = "Buff Atk";
		Menu_LocalizationTable[180] = "Fortify HP";
		Menu_LocalizationTable[181] = "Resist";
		Menu_LocalizationTable[182] = "Knockback";
		Menu_LocalizationTable[183] = "All";
		
		Menu_LocalizationTable[184] = "[#850C0C]T[#4A2609]utorial [#850C0C]C[#4A2609]omplete!";
		
		Menu_LocalizationTable[185] = "Movement:";
		
		//info about each stage
		Menu_LocalizationTable[186] = "1-1: In the Halls of the Goblin King";
		// Stage list titles, one slot per stage across five worlds of three stages. Stage w-s is
		// at 186 + 3(w−1) + (s−1), so stage 3-2 is 186 + 6 + 1 = 193 and stage 5-3 is 200.
		Menu_LocalizationTable[187] = "1-2: Oozer's my Name, Sliming's my Game";
		Menu_LocalizationTable[188] = "1-3: King for a Day";
		Menu_LocalizationTable[189] = "2-1: It Ain't Over 'till the Fat Banshee Screams";
		Menu_LocalizationTable[190] = "2-2: A Song of Ice and Fire Traps";
		Menu_LocalizationTable[191] = "2-3: When Payter met Banshee";
		Menu_LocalizationTable[192] = "3-1: In Dungeons, Everyone Can Hear You...";
		Menu_LocalizationTable[193] = "3-2: Dungeons are like onions... They have lairs.";
		Menu_LocalizationTable[194] = "3-3: Director's Cut";
		Menu_LocalizationTable[195] = "4-1: The Land of the Dead Undead";
		Menu_LocalizationTable[196] = "4-2: The Good, The Bad, and The Bony";
		Menu_LocalizationTable[197] = "4-3: ...to leave an undead dragon";
		Menu_LocalizationTable[198] = "5-1: Paddock of Dreams";
		Menu_LocalizationTable[199] = "5-2: Return of the Dungeon Crawlers";
		Menu_LocalizationTable[200] = "5-3: The Conqueror Cometh";
		
		//the big box
		
		Menu_LocalizationTable[201] = "Chapter 1-1";
		// From slot 201 the entries alternate: a "Chapter w-s" label at 201 + 2k and its title at
		// 202 + 2k, where k counts stages from 0 in reading order. For example, stage 2-1 is k =
		// 3, so its label is at 207 and its title at 208. The pairs run through stage 5-2 at 227
		// and 228.
		Menu_LocalizationTable[202] = "In the Halls of the Goblin King";
		Menu_LocalizationTable[203] = "Chapter 1-2";
		Menu_LocalizationTable[204] = "Oozer's my Name, Sliming's my Game";
		Menu_LocalizationTable[205] = "Chapter 1-3";
		Menu_LocalizationTable[206] = "King for a Day";
		Menu_LocalizationTable[207] = "Chapter 2-1";
		Menu_LocalizationTable[208] = "It Ain't Over 'till the Fat Banshee Screams";
		Menu_LocalizationTable[209] = "Chapter 2-2";
		Menu_LocalizationTable[210] = "A Song of Ice and Fire Traps";
		Menu_LocalizationTable[211] = "Chapter 2-3";
		Menu_LocalizationTable[212] = "When Payter met Banshee";
		Menu_LocalizationTable[213] = "Chapter 3-1";
		Menu_LocalizationTable[214] = "In Dungeons, Everyone Can Hear You Scream";
		Menu_LocalizationTable[215] = "Chapter 3-2";
		Menu_LocalizationTable[216] = "Dungeons are like onions... They have lairs.";
		Menu_LocalizationTable[217] = "Chapter 3-3";
		Menu_LocalizationTable[218] = "Director's Cut";
		Menu_LocalizationTable[219] = "Chapter 4-1";
		Menu_LocalizationTable[220] = "The Land of the Dead Undead";
		Menu_LocalizationTable[221] = "Chapter 4-2:";
		Menu_LocalizationTable[222] = "The Good, The Bad, And The Bony";
		Menu_LocalizationTable[223] = "Chapter 4-3";
		Menu_LocalizationTable[224] = "...to leave an undead dragon out of your calculations...";
		Menu_LocalizationTable[225] = "Chapter 5-1";
		Menu_LocalizationTable[226] = "The Paddock of Dreams";
		Menu_LocalizationTable[227] = "Chapter 5-2";
		Menu_LocalizationTable[228] = "Return of the Dungeon Crawlers";
		// Slot 229 stands alone after the chapter pairs.
		Menu_LocalizationTable[229] = "Limbo";
		// Slots 230 to 249 are miscellaneous notices and buttons in no fixed grouping.
		Menu_LocalizationTable[230] = "[#850C0C]N[#4A2609]ext [#850C0C]L[#4A2609]evel";
		Menu_LocalizationTable[231] = "There is a click, but nothing happens.";
		Menu_LocalizationTable[232] = "A secret has been revealed?";
		// Slots 233 to 236 are level-up labels. 234 has no leading space and 235 and 236 end with
		// colons, so the surrounding values supply their own spacing.
		Menu_LocalizationTable[233] = "Certificate of Leveling";
		Menu_LocalizationTable[234] = "has Leveled Up!";
		Menu_LocalizationTable[235] = "Magic:";
		Menu_LocalizationTable[236] = "Unlocked Ability:";
		Menu_LocalizationTable[237] = "You've leveled up for the first time!  In the following screen you will see statistics that have improved and potentially a new ability has been earned!";
		Menu_LocalizationTable[238] = "You found the";
		Menu_LocalizationTable[239] = "Trophy!";
		Menu_LocalizationTable[240] = "Locked";
		Menu_LocalizationTable[241] = "Unlocked";
		Menu_LocalizationTable[242] = "Confirm to Search";
		Menu_LocalizationTable[243] = "Confirm to Select";
		Menu_LocalizationTable[244] = "Confirm to Destroy";
		Menu_LocalizationTable[245] = "The selected target does not need to be cured!";
		Menu_LocalizationTable[246] = "The door appears to be locked.";
		Menu_LocalizationTable[247] = "You must select the Disarm Traps ability.";
		Menu_LocalizationTable[248] = "All players have now attacked, you may now end your turn.";
		Menu_LocalizationTable[249] = "There are enemies nearby!";
		
		// ARENA!
		Menu_LocalizationTable[250] = "Challenge 1";
		// Arena challenges are pairs: "Challenge n" at 248 + 2n and its name at 249 + 2n. For
		// example, challenge 4 gives 256 and 257, and challenge 10 gives 268 and 269.
		Menu_LocalizationTable[251] = "Going the Distance";
		
		Menu_LocalizationTable[252] = "Challenge 2";
		Menu_LocalizationTable[253] = "Going For Speed";
		
		Menu_LocalizationTable[254] = "Challenge 3";
		Menu_LocalizationTable[255] = "All Alone (All Alone)";
		
		Menu_LocalizationTable[256] = "Challenge 4";
		Menu_LocalizationTable[257] = "In Your Time of Need";
		
		Menu_LocalizationTable[258] = "Challenge 5";
		Menu_LocalizationTable[259] = "Racing and Pacing";
		
		Menu_LocalizationTable[260] = "Challenge 6";
		Menu_LocalizationTable[261] = "Plotting the Course";
		
		Menu_LocalizationTable[262] = "Challenge 7";
		Menu_LocalizationTable[263] = "Fighting and Biting";
		
		Menu_LocalizationTable[264] = "Challenge 8";
		Menu_LocalizationTable[265] = "Riding On Your Horse";
		
		Menu_LocalizationTable[266] = "Challenge 9";
		Menu_LocalizationTable[267] = "The Sun Has Gone Down";
		
		Menu_LocalizationTable[268] = "Challenge 10";
		Menu_LocalizationTable[269] = "The Moon Has Come Up";
		
		// Slots 270 to 274 are arena and ad menu entries. 270 and 275 hold the same word in styled
		// and plain form.
		Menu_LocalizationTable[270] = "[#850C0C]A[#4A2609]rena";
		Menu_LocalizationTable[271] = "[#850C0C]C[#4A2609]hallenge [#850C0C]M[#4A2609]aps";
		Menu_LocalizationTable[272] = "Select a Challenge";
		Menu_LocalizationTable[273] = "[#850C0C]R[#4A2609]emove [#850C0C]A[#4A2609]ds";
		
		Menu_LocalizationTable[274] = "Disable those pesky ads by clicking here!";
		
		Menu_LocalizationTable[275] = "Arena";
		// Slot 276 ends with a space so a wave number can follow directly.
		Menu_LocalizationTable[276] = "Wave ";
		
		Menu_LocalizationTable[277] = "The Conqueror Cometh";
		// Slot 278 holds a single space and is the last index, matching the table length of 279.
		Menu_LocalizationTable[278] = " ";


		// Entity names for interactable objects and creatures, 0 to 43. This table has no gaps:
		// every slot in the range is written.
		Entity_LocalizationTable[0] = "Jail Door";
		Entity_LocalizationTable[1] = "Door";
		Entity_LocalizationTable[2] = "Alechmist's Bench";
		Entity_LocalizationTable[3] = "Bookshelf";
		Entity_LocalizationTable[4] = "Cupboard";
		Entity_LocalizationTable[5] = "Tomb";
		Entity_LocalizationTable[6] = "Weapons Rack";
		Entity_LocalizationTable[7] = "Teleporter";
		Entity_LocalizationTable[8] = "Aegon the Possessed";
		Entity_LocalizationTable[9] = "Aegon the Conqueror";
		Entity_LocalizationTable[10] = "Banshee Queen";
		Entity_LocalizationTable[11] = "The Goblin King";
		Entity_LocalizationTable[12] = "Payter";
		Entity_LocalizationTable[13] = "Infernus";
		Entity_LocalizationTable[14] = "D.K. Shyamalan";
		Entity_LocalizationTable[15] = "Death Knight";
		Entity_LocalizationTable[16] = "Fat Banshee";
		Entity_LocalizationTable[17] = "Gargoyle";
		Entity_LocalizationTable[18] = "Goblin Archer";
		Entity_LocalizationTable[19] = "Goblin Mage";
		Entity_LocalizationTable[20] = "The Key-Monster";
		Entity_LocalizationTable[21] = "Goblin";
		Entity_LocalizationTable[22] = "Chudwick";
		Entity_LocalizationTable[23] = "Goblin Peon";
		Entity_LocalizationTable[24] = "Blungey";
		Entity_LocalizationTable[25] = "Gungey";
		Entity_LocalizationTable[26] = "Spitter";
		Entity_LocalizationTable[27] = "Rungey";
		Entity_LocalizationTable[28] = "Rgd.  Rungey";
		Entity_LocalizationTable[29] = "The Necromancer";
		Entity_LocalizationTable[30] = "Mummy";
		Entity_LocalizationTable[31] = "Ogre";
		Entity_LocalizationTable[32] = "Undead Ogre";
		Entity_LocalizationTable[33] = "Oozer";
		Entity_LocalizationTable[34] = "Giant Oozer";
		Entity_LocalizationTable[35] = "Skeleton Archer";
		Entity_LocalizationTable[36] = "Brittle";
		Entity_LocalizationTable[37] = "Skeleton";
		Entity_LocalizationTable[38] = "The Baron";
		Entity_LocalizationTable[39] = "The Duke";
		Entity_LocalizationTable[40] = "Zombie";
		Entity_LocalizationTable[41] = "Plank Barricade";
		Entity_LocalizationTable[42] = "Table Barricade";
		Entity_LocalizationTable[43] = "Barricade";
		
		// Lore notes for the plain table. Every entry begins with the same bracketed colour tag,
		// and \n sequences inside the strings lay out lists and paragraphs, as in the recipe at 0.
		Lore_LocalizationTable[0] = "[#4A2609]Recipe for Goblin Cupcakes \n\n3 Cups Flour \n2 Cups Sugar \n1 Tsp Baking Powder \n1/2 Tbsp Lemon Juice \n2 Strips Bacon (crumbled)";
		Lore_LocalizationTable[1] = "[#4A2609]''Take this.'' he said to me, quickly.  There wasn't time to waste.  The hordes of Ogres and Undead were bearing down on us now, and if I were going to escape, I would have to leave him to die.";
		Lore_LocalizationTable[2] = "[#4A2609]''Damn gems... wrong one in the wrong spot always so costly.''\n\nThe man took his last breath.  I ran.";
		// Slot 3 switches colour several times inside one note, returning to the base tag after
		// each highlighted span.
		Lore_LocalizationTable[3] = "[#4A2609]Chudwick,\n[#850C0C]Hide[#4A2609] this note somewhere inconspicuous, like a bookcase or a cupboard.  We wouldn't want anyone to know about the [#9E0D7E]Giant Crawling Ooze [#4A2609]that overtook the Library.";
		Lore_LocalizationTable[4] = "[#4A2609]On the rack,\nyou find many weapons, \n\n...but none of them are yours.";
		Lore_LocalizationTable[5] = "[#4A2609]... way to the land of  the undead.  A red, dank, nightmare.  Home to Infernus, the -k-le--n d--g--.   Legendholder of the rain of fire.  If he sees us, it will be too late.";
		Lore_LocalizationTable[6] = "[#4A2609]The conqueror, tyrant, ruler of all these lands, lay dead before him.  Victory was for the moment his, but he could feel himself becoming possesed with soul of the deceased.  His actions no longer his own, he set out for a new territory to claim, and lie in wait.";
		Lore_LocalizationTable[7] = "[#4A2609]A reminder for all the little ghouls and goblins that the main entryway to the dining hall is lined with a series of rat traps. Please notify the chefs if you happen upon any that are full.\n\nSincerely,\n~The Kitchen Staff";
		Lore_LocalizationTable[8] = "[#4A2609]Chudwick,\n\nDelay the fools.  The teleporters downstairs are acting up again.";
		Lore_LocalizationTable[9] = "[#4A2609]''He's clearly lost his little mind.'' The doctor said.  The little goblin was now calling himself 'The Key Monster'.\n\n''The worst of it is, he keeps stealing all the keys from around the dungeon.''";
		Lore_LocalizationTable[10] = "[#4A2609]''Maybe you should lock him in here without the key.'' replied the doctor.\n\n''Not without a sense of irony, eh doc?''";
		Lore_LocalizationTable[11] = "[#4A2609]S--my-al-n, the great playwright, who had made his name with his first play 'The 6 cents'.  A play about a child who tries desperately to purchase a chocolate bar with a golden ticket but only has 6 cents,";
		Lore_LocalizationTable[12] = "[#4A2609]She smiled at him, she knew he could see her, but that no one else could see her.  It was because he had six cents, and when people held exactly six cents in their hand, and only then could they see her.  But there would be a twist...";
		Lore_LocalizationTable[13] = "[#4A2609]\n\nThe Conqueror Cometh!\nThe Conqueror Cometh!\nThe Conqueror Cometh!";
		Lore_LocalizationTable[14] = "[#4A2609]... little did he know, it was not the six cents in his hand, but the six scents, eminating from the six cents, that led to his enemies timely demise.\n\nThe End";
		Lore_LocalizationTable[15] = "[#4A2609]Recipe for Elixir of Dead Undeath\n\n1 Bloody Raven's Eye\n3 Shrieks of a Cowardly Peasant\n5 Qts Embalming Fluid\n\nThe rest is illedgible, ripped and torn.";
		Lore_LocalizationTable[16] = "[#4A2609]The beginnings of the dead undead are unclear.  Many think that Aegon the Conqueror's power, when ripped from his body, caused a temporal shift.  This led to good, dead, people in underground dead places to rise, and bad live people to die.";
		Lore_LocalizationTable[17] = "[#4A2609]Nothing left inside but tatters and bones. On the plus side, these ones aren't moving.";
		Lore_LocalizationTable[18] = "[#4A2609]The Dragon protects the Keeper. \nThe Keeper protects the Conqueror.";
		Lore_LocalizationTable[19] = "[#4A2609]For being this deep in the dungeon, you'd think that there would be better, stronger weapons on these racks. Instead it's just junk like the others you've seen before.";
		
		// The same notes as Lore_LocalizationTable, index for index, without the leading colour
		// tag. Only slot 3 keeps colouring, written as paired <color> tags.
		Lore_LocalizationTable_GUI[0] = "Recipe for Goblin Cupcakes \n\n3 Cups Flour \n2 Cups Sugar \n1 Tsp Baking Powder \n1/2 Tbsp Lemon Juice \n2 Strips Bacon (crumbled)";
		Lore_LocalizationTable_GUI[1] = "''Take this.'' he said to me, quickly.  There wasn't time to waste.  The hordes of Ogres and Undead were bearing down on us now, and if I were going to escape, I would have to leave him to die.";
		Lore_LocalizationTable_GUI[2] = "''Damn gems... wrong one in the wrong spot always so costly.''\n\nThe man took his last breath.  I ran.";
		// The rich-text form of slot 3. Each highlighted span here is closed with </color>, where
		// the plain table sets the base colour again.
		Lore_LocalizationTable_GUI[3] = "Chudwick,\n<color=#850C0C>Hide</color> this note somewhere inconspicuous, like a bookcase or a cupboard.  We wouldn't want anyone to know about the <color=#9E0D7E>Giant Crawling Ooze </color>that overtook the Library.";
		Lore_LocalizationTable_GUI[4] = "On the rack,\nyou find many weapons, \n\n...but none of them are yours.";
		Lore_LocalizationTable_GUI[5] = "... way to the land of  the undead.  A red, dank, nightmare.  Home to Infernus, the -k-le--n d--g--.   Legendholder of the rain of fire.  If he sees us, it will be too late.";
		Lore_LocalizationTable_GUI[6] = "The conqueror, tyrant, ruler of all these lands, lay dead before him.  Victory was for the moment his, but he could feel himself becoming possesed with soul of the deceased.  His actions no longer his own, he set out for a new territory to claim, and lie in wait.";
		Lore_LocalizationTable_GUI[7] = "A reminder for all the little ghouls and goblins that the main entryway to the dining hall is lined with a series of rat traps. Please notify the chefs if you happen upon any that are full.\n\nSincerely,\n~The Kitchen Staff";
		Lore_LocalizationTable_GUI[8] = "Chudwick,\n\nDelay the fools.  The teleporters downstairs are acting up again.";
		Lore_LocalizationTable_GUI[9] = "''He's clearly lost his little mind.'' The doctor said.  The little goblin was now calling himself 'The Key Monster'.\n\n''The worst of it is, he keeps stealing all the keys from around the dungeon.''";
		Lore_LocalizationTable_GUI[10] = "''Maybe you should lock him in here without the key.'' replied the doctor.\n\n''Not without a sense of irony, eh doc?''";
		Lore_LocalizationTable_GUI[11] = "S--my-al-n, the great playwright, who had made his name with his first play 'The 6 cents'.  A play about a child who tries desperately to purchase a chocolate bar with a golden ticket but only has 6 cents,";
		Lore_LocalizationTable_GUI[12] = "She smiled at him, she knew he could see her, but that no one else could see her.  It was because he had six cents, and when people held exactly six cents in their hand, and only then could they see her.  But there would be a twist...";
		Lore_LocalizationTable_GUI[13] = "\n\nThe Conqueror Cometh!\nThe Conqueror Cometh!\nThe Conqueror Cometh!";
		Lore_LocalizationTable_GUI[14] = "... little did he know, it was not the six cents in his hand, but the six scents, eminating from the six cents, that led to his enemies timely demise.\n\nThe End";
		Lore_LocalizationTable_GUI[15] = "Recipe for Elixir of Dead Undeath\n\n1 Bloody Raven's Eye\n3 Shrieks of a Cowardly Peasant\n5 Qts Embalming Fluid\n\nThe rest is illedgible, ripped and torn.";
		Lore_LocalizationTable_GUI[16] = "The beginnings of the dead undead are unclear.  Many think that Aegon the Conqueror's power, when ripped from his body, caused a temporal shift.  This led to good, dead, people in underground dead places to rise, and bad live people to die.";
		Lore_LocalizationTable_GUI[17] = "Nothing left inside but tatters and bones. On the plus side, these ones aren't moving.";
		Lore_LocalizationTable_GUI[18] = "The Dragon protects the Keeper. \nThe Keeper protects the Conqueror.";
		Lore_LocalizationTable_GUI[19] = "For being this deep in the dungeon, you'd think that there would be better, stronger weapons on these racks. Instead it's just junk like the others you've seen before.";
		
		// Trophy names, 0 to 24. Each index names one trophy, so other code relies on these
		// positions staying fixed.
		Trophy_LocalizationTable[0] = "Aegon The Conqueror Trophy";
		Trophy_LocalizationTable[1] = "Banshee Queen Trophy";
		Trophy_LocalizationTable[2] = "Death Knight Trophy";
		Trophy_LocalizationTable[3] = "The Prisoner Trophy";
		Trophy_LocalizationTable[4] = "Dr. Jonas Phooey Trophy";
		Trophy_LocalizationTable[5] = "Aegon The Alchemist Trophy";
		Trophy_LocalizationTable[6] = "Fat Banshee Trophy";
		Trophy_LocalizationTable[7] = "Gargoyle Trophy";
		Trophy_LocalizationTable[8] = "Goblin Archer Trophy";
		Trophy_LocalizationTable[9] = "Goblin King Trophy";
		Trophy_LocalizationTable[10] = "Goblin Mage Trophy";
		Trophy_LocalizationTable[11] = "Goblin Melee Trophy";
		Trophy_LocalizationTable[12] = "The Necromancer Trophy";
		Trophy_LocalizationTable[13] = "Mummy Trophy";
		Trophy_LocalizationTable[14] = "Ogre Trophy";
		Trophy_LocalizationTable[15] = "Oozer Trophy";
		Trophy_LocalizationTable[16] = "Payter Trophy";
		Trophy_LocalizationTable[17] = "Roy Trophy";
		Trophy_LocalizationTable[18] = "Skeleton Archer Trophy";
		Trophy_LocalizationTable[19] = "Skeleton Dragon Trophy";
		Trophy_LocalizationTable[20] = "Skeleton Trophy";
		Trophy_LocalizationTable[21] = "Gungey";
		Trophy_LocalizationTable[22] = "D. Knight Shamalan Trophy";
		Trophy_LocalizationTable[23] = "Failston Trophy";
		Trophy_LocalizationTable[24] = "Zombie Trophy";
		
		// Event names. This table holds only the two slots 0 and 1.
		Event_LocalizationTable[0] = "Goblins"; 
		Event_LocalizationTable[1] = "Goblin Archers!"; 

	}
	
	void PopulateLocalization_German()
	{
	}
	
		
	
	/// <summary>
	/// Looks up one string. The switch picks the array for table, the range check rejects indexes
	/// outside that array, and the slot is returned as stored. Two fixed markers come back instead
	/// of text: "Invalid Table" when table is not one of the listed members, for example an int
	/// cast to TABLE, and "Invalid Index" when index is negative or at or past the length. For
	/// example, (TABLE.STORE, 5) gives "Invalid Index" because the store array holds 0 to 4.
	/// </summary>
	public string GetLocalizationText(TABLE table, int index)
	{
		// Every case that doesn't return assigns this variable, so the compiler accepts its use
		// after the switch.
		string[] currentTable;
		// One case per TABLE member. Adding a TABLE value without adding a case here sends its
		// lookups to the default marker.
		switch(table)
		{
			case TABLE.CUTSCENE:
				currentTable = Cutscene_LocalizationTable;
				break;
			case TABLE.NOTIFICATION:
				currentTable = Notification_LocalizationTable;
				break;
			case TABLE.NOTIFICATION_UGUI:
				currentTable = Notification_LocalizationTable_UGUI;
				break;
			case TABLE.TUTORIAL:
				currentTable = Tutorial_LocalizationTable;
				break;
			case TABLE.MENU:
				currentTable = Menu_LocalizationTable;
				break;
			case TABLE.LABEL:
				currentTable = Label_LocalizationTable;
				break;
			case TABLE.ABILITY:
				currentTable = AbilityWheel_LocalizationTable;
				break;
			case TABLE.ENEMYATTACK:
				currentTable = EnemyAttacks_LocalizationTable;
				break;
			case TABLE.MESSAGE:
				currentTable = CombatMessage_LocalizationTable;
				break;
			case TABLE.STORE:
				currentTable = Store_LocalizationTable;
				break;
			case TABLE.ENTITY:
				currentTable = Entity_LocalizationTable;
				break;
			case TABLE.LORE:
				currentTable = Lore_LocalizationTable;
				break;
			// The enum member name and the field name differ here: LORE_UGUI reads the array
			// ending in _GUI.
			case TABLE.LORE_UGUI:
				currentTable = Lore_LocalizationTable_GUI;
				break;
			// EVENT and TROPHY are listed in reverse of their enum order. Case order has no effect
			// on which case matches.
			case TABLE.EVENT:
				currentTable = Event_LocalizationTable;
				break;
			case TABLE.TROPHY:
				currentTable = Trophy_LocalizationTable;
				break;
			// Reached only by a TABLE value with no case above, such as an out-of-range int cast
			// to the enum. It returns before any array is touched.
			default:
				return "Invalid Table";
		}
		
		// Checks against the chosen array's own length, so each table has its own valid range, and
		// checking both ends keeps a negative index away from the array access. For example, index
		// 20 passes for MENU (length 279) but fails for LORE (length 20). Because this reads
		// currentTable.Length, a table that AllocateTables has not created yet makes this line
		// throw instead of returning a marker.
		if(index < 0 || index >= currentTable.Length)
		{
			return "Invalid Index";
		}
		
		// Returns the stored reference itself. A slot inside the valid range that no populate
		// method wrote comes back as null, not as either marker string.
		return currentTable[index];
	}

	/// <summary>
	/// Cache for the instance property. It starts null and is set only by the scene search in the
	/// getter, never by Awake.
	/// </summary>
	static private DMLocalization s_Instance = null;
	/// <summary>
	/// Finds the scene's DMLocalization on first access and returns the cached reference after
	/// that. It never creates a component when none exists, so callers get null in that case.
	/// </summary>
	static public DMLocalization instance
	{
		get
		{
			
			// Unity's overloaded == treats a destroyed component as null. After the cached object
			// is destroyed, for example with its scene, the next access searches again instead of
			// returning the dead reference.
			if (s_Instance == null)
			{
				// FindObjectOfType returns an Object, and the as cast turns it into a
				// DMLocalization, giving null when nothing is found. Because of the cache above,
				// the search runs again only after a miss.
				s_Instance = FindObjectOfType (typeof(DMLocalization)) as DMLocalization;
				if (s_Instance == null){
					// The error is logged only when running in the editor. In a built player a
					// missing component goes unreported, and the property simply returns null.
					if(Application.isEditor){
						Debug.LogError("Localization object not found in scene.  Has the GUI been instantiated?");
					}
				}
			}
		
		
			
		
			// May be null when no component exists. If the property is read from another object's
			// Awake, the component it finds may not have run its own Awake yet, and its tables
			// would still be null.
			return s_Instance;
		}
	}
}
