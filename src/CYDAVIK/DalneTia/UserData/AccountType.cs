/*
 * The kinds of account the user-data payload's type_of_user names; NONE when no user is loaded.
 */
namespace CYDAVIK.DalneTia.UserData
{
	public enum AccountType
	{
		NONE,
		PARENT,
		TEACHER,
		CHILD,
		STUDENT,
		LIBRARY,
		PARENT_DEMO
	}

	/// <summary>
	/// The user's gender from the first letter of the payload's gender ('M' or 'F').
	/// </summary>
	public enum Gender
	{
		UNDEFINED,
		MALE,
		FEMALE
	}

	/// <summary>
	/// Which clothing store the user's avatar shops in.
	/// </summary>
	public enum ChosenClothingStore
	{
		UNDEFINED,
		MALE,
		FEMALE
	}
}
