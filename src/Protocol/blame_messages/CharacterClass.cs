namespace blame_messages
{
	/// <summary>
	/// Character classes, numbered as eCharacter. The warrior is the male class, the magician the female one.
	/// </summary>
	public enum CharacterClass
	{
		CLASS_WARRIOR = 1,
		CharacterClass_Warrior = 1,
		WARRIOR = 1,
		kCharacterClass_Warrior = 1,
		CLASS_1 = 1,
		MALE = 1,
		CC_MALE = 1,
		MALE_CLASS = 1,
		CLASS_MAGICIAN = 2,
		CharacterClass_Magician = 2,
		WIZARD = 2,
		kCharacterClass_Wizard = 2,
		CLASS_2 = 2,
		FEMALE = 2,
		CC_FIMALE = 2,
		CLASS_RANGER = 3,
		CharacterClass_Archer = 3,
		ARCHER = 3,
		kCharacterClass_Archor = 3
	}
}
