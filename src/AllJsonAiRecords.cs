/*
 * Builds one 18-slot array of ghost record strings for the component. Each slot takes a matching
 * stored DefaultString record when it is non-empty, and otherwise falls back to the text of the
 * inspector-assigned TextAsset at the same index. SetGhostRecordsArray does all the work and
 * replaces the array on every call, so callers read ghostRecordsActuallyUsing only after calling
 * it. The eighteen DefaultString fields are private, and nothing in this class changes them after
 * their initializers. As a result, each slot's value depends on how DefaultString turns a stored
 * record into a string.
 */
using UnityEngine;

	public class AllJsonAiRecords : MonoBehaviour
	{
		/// <summary>
		/// These are the fallback sources, indexed 0 to 17 to match the record fields. An index is
		/// read only when its stored record is empty, so the array must be non-null and have at
		/// least that many elements for every such slot.
		/// </summary>
		public TextAsset[] ghostRecordsTextAssets;
		/// <summary>
		/// This array is overwritten in full by SetGhostRecordsArray, so any values set in the
		/// inspector are lost once that method runs.
		/// </summary>
		public string[] ghostRecordsActuallyUsing;
		
		/// <summary>
		/// Each field is named by index, and index N feeds slot N of the output. Every field
		/// defaults to the empty string, which makes its slot use the TextAsset fallback.
		/// </summary>
		[HideInInspector]
		DefaultString aiGhostRecord0 = new DefaultString{name = "AiGhostRecord0",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord1 = new DefaultString{name = "AiGhostRecord1",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord2 = new DefaultString{name = "AiGhostRecord2",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord3 = new DefaultString{name = "AiGhostRecord3",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord4 = new DefaultString{name = "AiGhostRecord4",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord5 = new DefaultString{name = "AiGhostRecord5",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord6 = new DefaultString{name = "AiGhostRecord6",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord7 = new DefaultString{name = "AiGhostRecord7",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord8 = new DefaultString{name = "AiGhostRecord8",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord9 = new DefaultString{name = "AiGhostRecord9",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord10 = new DefaultString{name = "AiGhostRecord10",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord11 = new DefaultString{name = "AiGhostRecord11",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord12 = new DefaultString{name = "AiGhostRecord12",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord13 = new DefaultString{name = "AiGhostRecord13",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord14 = new DefaultString{name = "AiGhostRecord14",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord15 = new DefaultString{name = "AiGhostRecord15",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord16 = new DefaultString{name = "AiGhostRecord16",defaultedValue = string.Empty};
		[HideInInspector]
		DefaultString aiGhostRecord17 = new DefaultString{name = "AiGhostRecord17",defaultedValue = string.Empty};
		
		/// <summary>
		/// Each slot is resolved on its own, so a missing asset or an empty record affects only its
		/// own index.
		/// </summary>
		public void SetGhostRecordsArray()
		{
			// A fresh array of 18 slots starts as all null. A slot whose record is empty and whose
			// asset is null therefore stays null.
			ghostRecordsActuallyUsing = new string[18];
			// This is the pattern for every slot, with record 0 as the example. If the record's
			// string is "abc", slot 0 becomes "abc" and the TextAsset array is never touched. If
			// the record is empty and ghostRecordsTextAssets[0] holds an asset, slot 0 gets that
			// asset's text. Comparing with string.Empty and assigning into a string slot both need
			// DefaultString to convert to string implicitly. Unity's overloaded != also treats a
			// destroyed asset as null.
			if (aiGhostRecord0 != string.Empty)
			ghostRecordsActuallyUsing[0] = aiGhostRecord0; else if(ghostRecordsTextAssets[0] != null)
			ghostRecordsActuallyUsing[0] = ghostRecordsTextAssets[0].text;
			if (aiGhostRecord1 != string.Empty)
			ghostRecordsActuallyUsing[1] = aiGhostRecord1; else if(ghostRecordsTextAssets[1] != null)
			ghostRecordsActuallyUsing[1] = ghostRecordsTextAssets[1].text;
			if (aiGhostRecord2 != string.Empty)
			ghostRecordsActuallyUsing[2] = aiGhostRecord2; else if(ghostRecordsTextAssets[2] != null)
			ghostRecordsActuallyUsing[2] = ghostRecordsTextAssets[2].text;
			if (aiGhostRecord3 != string.Empty)
			ghostRecordsActuallyUsing[3] = aiGhostRecord3; else if(ghostRecordsTextAssets[3] != null)
			ghostRecordsActuallyUsing[3] = ghostRecordsTextAssets[3].text;
			if (aiGhostRecord4 != string.Empty)
			ghostRecordsActuallyUsing[4] = aiGhostRecord4; else if(ghostRecordsTextAssets[4] != null)
			ghostRecordsActuallyUsing[4] = ghostRecordsTextAssets[4].text;
			if (aiGhostRecord5 != string.Empty)
			ghostRecordsActuallyUsing[5] = aiGhostRecord5; else if(ghostRecordsTextAssets[5] != null)
			ghostRecordsActuallyUsing[5] = ghostRecordsTextAssets[5].text;
			if (aiGhostRecord6 != string.Empty)
			ghostRecordsActuallyUsing[6] = aiGhostRecord6; else if(ghostRecordsTextAssets[6] != null)
			ghostRecordsActuallyUsing[6] = ghostRecordsTextAssets[6].text;
			if (aiGhostRecord7 != string.Empty)
			ghostRecordsActuallyUsing[7] = aiGhostRecord7; else if(ghostRecordsTextAssets[7] != null)
			ghostRecordsActuallyUsing[7] = ghostRecordsTextAssets[7].text;
			if (aiGhostRecord8 != string.Empty)
			ghostRecordsActuallyUsing[8] = aiGhostRecord8; else if(ghostRecordsTextAssets[8] != null)
			ghostRecordsActuallyUsing[8] = ghostRecordsTextAssets[8].text;
			if (aiGhostRecord9 != string.Empty)
			ghostRecordsActuallyUsing[9] = aiGhostRecord9; else if(ghostRecordsTextAssets[9] != null)
			ghostRecordsActuallyUsing[9] = ghostRecordsTextAssets[9].text;
			if (aiGhostRecord10 != string.Empty)
			ghostRecordsActuallyUsing[10] = aiGhostRecord10; else if(ghostRecordsTextAssets[10] != null)
			ghostRecordsActuallyUsing[10] = ghostRecordsTextAssets[10].text;
			if (aiGhostRecord11 != string.Empty)
			ghostRecordsActuallyUsing[11] = aiGhostRecord11; else if(ghostRecordsTextAssets[11] != null)
			ghostRecordsActuallyUsing[11] = ghostRecordsTextAssets[11].text;
			if (aiGhostRecord12 != string.Empty)
			ghostRecordsActuallyUsing[12] = aiGhostRecord12; else if(ghostRecordsTextAssets[12] != null)
			ghostRecordsActuallyUsing[12] = ghostRecordsTextAssets[12].text;
			if (aiGhostRecord13 != string.Empty)
			ghostRecordsActuallyUsing[13] = aiGhostRecord13; else if(ghostRecordsTextAssets[13] != null)
			ghostRecordsActuallyUsing[13] = ghostRecordsTextAssets[13].text;
			if (aiGhostRecord14 != string.Empty)
			ghostRecordsActuallyUsing[14] = aiGhostRecord14; else if(ghostRecordsTextAssets[14] != null)
			ghostRecordsActuallyUsing[14] = ghostRecordsTextAssets[14].text;
			if (aiGhostRecord15 != string.Empty)
			ghostRecordsActuallyUsing[15] = aiGhostRecord15; else if(ghostRecordsTextAssets[15] != null)
			ghostRecordsActuallyUsing[15] = ghostRecordsTextAssets[15].text;
			if (aiGhostRecord16 != string.Empty)
			ghostRecordsActuallyUsing[16] = aiGhostRecord16; else if(ghostRecordsTextAssets[16] != null)
			ghostRecordsActuallyUsing[16] = ghostRecordsTextAssets[16].text;
			// Index 17 is the last slot. Adding a record means enlarging the array at the top and
			// adding both a field and a matching asset entry.
			if (aiGhostRecord17 != string.Empty)
			ghostRecordsActuallyUsing[17] = aiGhostRecord17; else if(ghostRecordsTextAssets[17] != null)
			ghostRecordsActuallyUsing[17] = ghostRecordsTextAssets[17].text;
			
		}
	}
