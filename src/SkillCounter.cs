/*
 * Shows a character's active plus passive skill count against a fixed maximum of 15, e.g. two
 * active and one passive give "3/15"; an rid that does not resolve to a Char leaves the label
 * unchanged.
 */
using UnityEngine;
using Logic;

public class SkillCounter : MonoBehaviour
{
	public UILabel countLabel;

	public void SetSkillCount(string rid)
	{
	    Logic.Char ch = Rid.FindObjectByRid(rid) as Char;
	    if (ch == null)
	    {
	        return;
	    }
	    
	    int current = 0;
	    int max = 15;
	    
	    System.Collections.Generic.List<int> list = PetM.GetActiveSkill(ch);
	    current += list.Count;
	    
	    list = PetM.GetPassiveSkill(ch);
	    current += list.Count;
	    
	    countLabel.text = string.Format("{0}/{1}", current, max);
	}
}
