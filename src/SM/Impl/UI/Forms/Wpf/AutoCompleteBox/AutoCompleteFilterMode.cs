namespace SM.Impl.UI.Forms.Wpf.AutoCompleteBox
{
    /// <summary>
    /// Defines the behavior of Selector item filtering.
    /// </summary>
    public enum AutoCompleteFilterMode
    {
       /// <summary>
       /// No filter behavior.  Items are not filtered.
       /// </summary>
       None,

       #region StartsWith variations

       /// <summary>
       /// Matching items start with the search text.  Case is ignored. The 
       /// search text and item are conver to strings using the current culture.
       /// </summary>
       StartsWith,

       /// <summary>
       /// Matching items start with the exact search text.  Case is significant. The 
       /// search text and item are conver to strings using the current culture.
       /// </summary>
       StartsWithCaseSensitive,

       /// <summary>
       /// Matching items start with the search text.  Case is ignored. The 
       /// string comparison is performed as an ordinal comparison.
       /// </summary>
       StartsWithOrdinal,

       /// <summary>
       /// Matching items start with the search tet.  Case is significant.
       /// The string comparison is performed as an ordinal comparison.
       /// </summary>
       StartsWithOrdinalCaseSensitive,

       #endregion StartsWith variations

       #region Contains variations

       /// <summary>
       /// Matching items contain the search text.  Case is ignored. The search 
       /// text and item are conver to strings using the current culture.
       /// </summary>
       Contains,

       /// <summary>
       /// Matching items contain the search text.  Case is significant. The search 
       /// text and item are conver to strings using the current culture.
       /// </summary>
       ContainsCaseSensitive,

       /// <summary>
       /// Matching items contain the search text.  Case is ignored. The string 
       /// comparison is performed as an ordinal comparison.
       /// </summary>
       ContainsOrdinal,

       /// <summary>
       /// Matching items contain the search text.  Case is significant.
       /// The string comparison is performed as an ordinal comparison.
       /// </summary>
       ContainsOrdinalCaseSensitive,

       #endregion Contains variations

       #region Equals variations

       /// <summary>
       /// Matching items equals the exact search text.  Case is ignored. The search 
       /// text and item are convert to strings using the current culture.
       /// </summary>
       Equals,

       /// <summary>
       /// Match is successful if the exact case with exact case. Case is significant. The
       /// comparison is done using the current culture.
       /// </summary>
       EqualsCaseSensitive,

       /// <summary>
       /// Match is successful if the exact case ignored.  The string comparison is 
       /// performed as an ordinal comparison.
       /// </summary>
       EqualsOrdinal,

       /// <summary>
       /// Match is successful if the exact case with exact case. Case is significant. The
       /// string comparison is performed as an ordinal comparison.
       /// </summary>
       EqualsOrdinalCaseSensitive,

       #endregion Equals variations

       /// <summary>
       /// Custom filtering.  The Selector must handle the TextChange event and manually
       /// perform the filter.
       /// </summary>
       Custom
    }

	
}
