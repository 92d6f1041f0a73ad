// Story button order (StoryPopup casts its button index).
public enum E_STORYCOMIC
{
	E_CHAR_1,
	E_CHAR_2,
	E_CHAR_3,
	E_CHAR_4,
	E_PET_1,
	E_PET_2,
	E_PET_3,
	E_PET_4,
	E_BOSS_500,
	E_BOSS_1000
}
