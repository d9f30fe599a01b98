/*
 * Field name lookup that returns the given id unchanged.
 */
using Logic.LPC;

namespace Logic
{
	public class FieldsM
	{
		public static string GetFieldName(string fieldId)
		{
			return fieldId;
		}
	}
}
