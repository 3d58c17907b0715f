using System;

/// <summary>
/// These are implicit values 0 to 3. The names do not match eMAP_MODE_TYPE or eGAMEMODE.
/// </summary>
public enum eMODE_DUNGEON
{
  eSINGLE,        // Dungeon Mode.Single
  eGOLD,          // Dungeon Mode.Gold
  eDAY,           // Dungeon Mode.Day
  eTRIAL,         // Dungeon Mode.Trial
}
