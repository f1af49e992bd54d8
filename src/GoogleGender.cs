/**
 * Type representing the gender supplied by Google Plus. 
 * Value       Description
 * Unknown (0)	
 * Unable to determine gender.
 *
 * Male (1)	
 * A male gender.
 *
 * Female (2)	
 * A female gender. 
 */
public enum GoogleGender
{
    /// <summary>
    /// Declaration order gives the 0, 1 and 2 codes listed above.
    /// </summary>
    Unknown,
    Male,
    Female
}
