// The game server stand-in's memory: accounts by login id, each with its cash (gems) and characters.
// A character keeps what the client puts in and what the replies hand out, in the protocol's own shapes
// (CharacterInfo with its gold, coin, items, materials and stages; skills, missions, potions, pets, ...).
using blame_messages;

namespace GameServer;

public sealed class GameState
{
	long lastUid;

	public Dictionary<string, Account> Accounts { get; } = new();

	// Unique ids of characters, items and mails.
	public long NewUid() => ++lastUid;

	public IEnumerable<Character> Characters => Accounts.Values.SelectMany(a => a.Characters);

	public Character FindCharacter(string name) => Characters.FirstOrDefault(c => c.Info.name == name);

	public Character FindCharacter(long uid) => Characters.FirstOrDefault(c => c.Info.uid == uid);
}

public sealed class Account(string id)
{
	public string Id { get; set; } = id;
	public double Cash { get; set; }
	public List<Character> Characters { get; } = new();
	public long LastSelected { get; set; }
}

public sealed class Character(Account account, CharacterInfo info)
{
	public Account Account { get; } = account;
	public CharacterInfo Info { get; } = info;
	public List<SkillInfo> Skills { get; set; } = new();
	public List<MissionInfo> Missions { get; set; } = new();
	public List<PotionInfo> Potions { get; set; } = new();
	public List<PetInfo> Pets { get; set; } = new();
	public List<MyShopInfo> MyShop { get; } = new();
	public List<ShopPurchasedInfo> Purchased { get; } = new();
	public bool[] MailboxNew { get; } = new bool[3];
	public int TutorialType { get; set; }
	public int TutorialStep { get; set; }
	public bool TutorialComplete { get; set; }
	public List<MailInfo> Mails { get; } = new();
	public List<long> Friends { get; } = new();
	// Friendship points received (by mail), and when the character was last played (seconds since 1970).
	public long FriendPoint { get; set; }
	public long LastSeen { get; set; }
	public List<FriendMailInfo> FriendMails { get; } = new();
	public Dungeon Dungeon { get; set; }
	// Today's entries of the gold dungeon and tries of today's day dungeon (the day they count for, how many).
	public Dictionary<string, (DateOnly Day, int Count)> DayEntries { get; } = new();
	// Attendance: rewards taken in the current seven days and the day of the last one.
	public int AttendCount { get; set; }
	public DateOnly AttendDay { get; set; }
	// Clears of each chapter (MAP_DATA's THEME_INDEX) not yet turned into a chapter reward.
	public Dictionary<int, long> ChapterClears { get; } = new();
	public HashSet<int> OpenedScenarios { get; } = new();
	public HashSet<int> CompletedScenarios { get; } = new();
	public HashSet<int> RewardedScenarios { get; } = new();
	// The week (days since 1970 / 7) each rank type's weekly reward was last taken.
	public Dictionary<RankType, long> WeekRewardTaken { get; } = new();
	// Multi modes' day points, the streak reward step reached and the entry tickets bought.
	public Dictionary<MultiMode, long> DayPoints { get; } = new();
	public Dictionary<MultiMode, int> DayRewardSteps { get; } = new();
	public Dictionary<MultiMode, long> Tickets { get; } = new();
	// Free fight: kills all told (the score) and the rank by it (0: none yet).
	public long FreeFightScore { get; set; }
	public long FreeFightRank { get; set; }
	// Friendship points sent today, by friend.
	public DateOnly FriendshipDay { get; set; }
	public HashSet<long> FriendshipSent { get; } = new();
	// Skill points bought (with gems and in the shop), all told.
	public long PurchasedSkillPoints { get; set; }
	// The free gift offered and not yet taken.
	public FreeGiftInfo PendingGift { get; set; }
}

// The dungeon a character has entered and not yet cleared.
public sealed class Dungeon(long id)
{
	public long Id { get; } = id;
	public long Kills { get; set; }
}

// A multi-play room: its dungeon, members (the first is the host) and whether anyone may join.
public sealed class Room(long dungeonId, MultiMode mode)
{
	public long DungeonId { get; } = dungeonId;
	public MultiMode Mode { get; } = mode;
	public List<Session> Members { get; } = new();
	public bool IsPublic { get; set; }
	public bool Started { get; set; }
	// Once started: the players put on the map (object id = index) and the hit points the server keeps
	// by object id; Ended once the match is decided.
	public List<Session> Players { get; } = new();
	public Dictionary<long, double> Hp { get; } = new();
	public Dictionary<long, double> MaxHp { get; } = new();
	public Dictionary<long, long> Kills { get; } = new();
	// A raid's damage dealt by each player (object id).
	public Dictionary<long, long> Damage { get; } = new();
	public bool Ended { get; set; }
}
