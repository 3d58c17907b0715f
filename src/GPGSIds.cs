/// <summary>
/// Holds the string ids for 46 achievements and 2 leaderboards as public const members, with no
/// logic of its own. Because they are const, each value is copied into the calling code at compile
/// time, so a changed id takes effect only after every caller is rebuilt. The declarations are
/// ordered neither by name nor by the count each name carries, so the members of one family are
/// scattered through the class.
/// </summary>
public static class GPGSIds {
  /// <summary>
  /// First of the hardened_equipment family; its other members carry 100, 500, 1000 and 1500 in
  /// their names.
  /// </summary>
  public const string achievement_hardened_equipment_2000_times = "<achievement_hardened_equipment_2000_times_id>";
  /// <summary>
  /// First of the equipment_acquisition family; its other members carry 100, 500, 2000, 5000 and
  /// 10000.
  /// </summary>
  public const string achievement_1000_equipment_acquisition = "<achievement_1000_equipment_acquisition_id>";
  /// <summary>
  /// First of the stage_breaking family, which has seven members carrying 10, 50, 100, 500, 1000,
  /// 5000 and 10000.
  /// </summary>
  public const string achievement_1000_stage_breaking = "<achievement_1000_stage_breaking_id>";
  /// <summary>
  /// First of the use_skill family; its other members carry 100, 500, 1000 and 10000.
  /// </summary>
  public const string achievement_use_skill_5000 = "<achievement_use_skill_5000_id>";
  /// <summary>
  /// First of the monster_kills family, which has seven members carrying 100, 500, 1000, 5000,
  /// 10000, 20000 and 50000.
  /// </summary>
  public const string achievement_monster_kills_500 = "<achievement_monster_kills_500_id>";
  /// <summary>
  /// One of the only two leaderboard ids; the other is leaderboard_highest_reach.
  /// </summary>
  public const string leaderboard_the_top_stage = "<leaderboard_the_top_stage_id>";
  public const string achievement_500_equipment_acquisition = "<achievement_500_equipment_acquisition_id>";
  public const string achievement_use_skill_500 = "<achievement_use_skill_500_id>";
  /// <summary>
  /// The second leaderboard id, declared among achievement ids.
  /// </summary>
  public const string leaderboard_highest_reach = "<leaderboard_highest_reach_id>";
  public const string achievement_hardened_equipment_500_times = "<achievement_hardened_equipment_500_times_id>";
  /// <summary>
  /// First of the achieve_level family, whose five members carry 10 to 50 in steps of 10.
  /// </summary>
  public const string achievement_achieve_level_40 = "<achievement_achieve_level_40_id>";
  public const string achievement_monster_kills_5000 = "<achievement_monster_kills_5000_id>";
  public const string achievement_100_stage_breaking = "<achievement_100_stage_breaking_id>";
  /// <summary>
  /// First of the acquired_pet family; its other members carry 1, 5, 20 and 30.
  /// </summary>
  public const string achievement_acquired_10_pet = "<achievement_acquired_10_pet_id>";
  public const string achievement_10_stage_breaking = "<achievement_10_stage_breaking_id>";
  public const string achievement_use_skill_10000 = "<achievement_use_skill_10000_id>";
  public const string achievement_acquired_1_pet = "<achievement_acquired_1_pet_id>";
  /// <summary>
  /// First of the reincarnation family; its other members carry 1, 50, 100, 200 and 300.
  /// </summary>
  public const string achievement_reincarnation_of_10_times = "<achievement_reincarnation_of_10_times_id>";
  public const string achievement_5000_stage_breaking = "<achievement_5000_stage_breaking_id>";
  public const string achievement_10000_equipment_acquisition = "<achievement_10000_equipment_acquisition_id>";
  public const string achievement_reincarnation_of_50_times = "<achievement_reincarnation_of_50_times_id>";
  public const string achievement_monster_kills_20000 = "<achievement_monster_kills_20000_id>";
  public const string achievement_monster_kills_50000 = "<achievement_monster_kills_50000_id>";
  public const string achievement_achieve_level_10 = "<achievement_achieve_level_10_id>";
  public const string achievement_2000_equipment_acquisition = "<achievement_2000_equipment_acquisition_id>";
  public const string achievement_hardened_equipment_1000_times = "<achievement_hardened_equipment_1000_times_id>";
  public const string achievement_achieve_level_50 = "<achievement_achieve_level_50_id>";
  public const string achievement_hardened_equipment_1500_times = "<achievement_hardened_equipment_1500_times_id>";
  public const string achievement_reincarnation_of_1_times = "<achievement_reincarnation_of_1_times_id>";
  public const string achievement_acquired_30_pet = "<achievement_acquired_30_pet_id>";
  public const string achievement_use_skill_100 = "<achievement_use_skill_100_id>";
  public const string achievement_reincarnation_of_300_times = "<achievement_reincarnation_of_300_times_id>";
  public const string achievement_5000_equipment_acquisition = "<achievement_5000_equipment_acquisition_id>";
  public const string achievement_acquired_20_pet = "<achievement_acquired_20_pet_id>";
  public const string achievement_achieve_level_20 = "<achievement_achieve_level_20_id>";
  public const string achievement_10000_stage_breaking = "<achievement_10000_stage_breaking_id>";
  public const string achievement_100_equipment_acquisition = "<achievement_100_equipment_acquisition_id>";
  public const string achievement_monster_kills_10000 = "<achievement_monster_kills_10000_id>";
  public const string achievement_50_stage_breaking = "<achievement_50_stage_breaking_id>";
  public const string achievement_500_stage_breaking = "<achievement_500_stage_breaking_id>";
  public const string achievement_reincarnation_of_200_times = "<achievement_reincarnation_of_200_times_id>";
  public const string achievement_reincarnation_of_100_times = "<achievement_reincarnation_of_100_times_id>";
  public const string achievement_monster_kills_1000 = "<achievement_monster_kills_1000_id>";
  public const string achievement_use_skill_1000 = "<achievement_use_skill_1000_id>";
  public const string achievement_achieve_level_30 = "<achievement_achieve_level_30_id>";
  public const string achievement_hardened_equipment_100_times = "<achievement_hardened_equipment_100_times_id>";
  public const string achievement_monster_kills_100 = "<achievement_monster_kills_100_id>";
  public const string achievement_acquired_5_pet = "<achievement_acquired_5_pet_id>";
}
