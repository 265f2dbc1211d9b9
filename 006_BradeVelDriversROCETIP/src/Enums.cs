namespace BradeVel.Drivers.ROC_ETIP
{
	/// <summary>
	/// What happened to a tag-data set while its list was open. The machine page starts at 0
	/// (NO_CHANGE) and keeps the strongest value: CHANGED wins over RENAMED.
	/// </summary>
	public enum IOI_CHANGED_VALUE
	{
		NO_CHANGE = 0,
		CHANGED,
		RENAMED
	}

	/// <summary>
	/// Result of IOIEntryList.Initialize: FAILED (nothing to show), VALID (show the dialog),
	/// VALID_NO_DLG (a file was imported and saved; no dialog needed).
	/// </summary>
	public enum INIT_RET_VALUE
	{
		FAILED,
		VALID,
		VALID_NO_DLG
	}

	/// <summary>
	/// Which items an import touches: ALL adds and replaces, NEW adds only absent items, EXISTING
	/// replaces only present items.
	/// </summary>
	public enum IMPORT_DATA_RANGE
	{
		ALL,
		NEW,
		EXISTING
	}

	/// <summary>
	/// ERR_SUB_DT: a member type is undefined, or the type is used by a structure.
	/// ERR_IN_USE: the type is used by tags (or is built in).
	/// </summary>
	public enum DATATYPE_ERR
	{
		VALID,
		ERR_SUB_DT,
		ERR_IN_USE
	}

	/// <summary>
	/// Module lookup: VALID (tag lines given), FAIL (unknown module or connection, logged),
	/// IGNORE (known module that has no tags).
	/// </summary>
	public enum MODULE_ERR
	{
		VALID,
		FAIL,
		IGNORE
	}

	public enum ScopeType
	{
		Controller,
		Program
	}

	/// <summary>Sections of an L5K file, in file order.</summary>
	public enum FILE_SECTION
	{
		GENERALINFO,
		DATATYPES,
		MODULES,
		TAGS,
		PROGRAM,
		PROGRAMTAGS
	}

	public enum SELECTION_MODE
	{
		NONE,
		SINGLE,
		MULTI
	}
}
