/*
 * Builds, caches and hands out seven-element starting states. Awake reuses a 210-slot table stored
 * through UserPrefsManager under a fixed key, or else builds one: MakeSeqTable lists every
 * ordering of seven indices, MakeElementTable plays each ordering through SeqToElements and keeps
 * the distinct outcomes in which three or four elements end at 1, and the result is saved.
 * GetInitialState picks one stored outcome at random and unpacks it into seven digits. Awake must
 * run before GetInitialState, because it sets both the table and its used length.
 */
using UnityEngine;

[System.Serializable]
public class GateB2SwInitiator : MonoBehaviour 
{
	// Private
	int[] itsSeqTable ; 
	/// <summary>
	/// Distinct accepted states, each packed as seven decimal digits with element 0 as the most
	/// significant digit; slots past the used length stay 0.
	/// </summary>
	int[] itsElementTable ;
	/// <summary>
	/// Number of used leading entries. Every packed state has all digits between 1 and 6, so it is
	/// never 0, and the first 0 marks the end of the used entries.
	/// </summary>
	int itsElementTableLength ;
	
	// This function is called when the script instance is being loaded
	public void Awake ()
	{
		itsElementTable = 
		 UserPrefsManager.GetIntTable ("A100001") ;
		// A cached table is used only when it has exactly 210 slots; any other result rebuilds it.
		// The sequence table is not rebuilt on this path, since GetInitialState reads only the
		// element table.
		if ((itsElementTable != null)
		 && (itsElementTable.Length == 210))
		{
			itsElementTableLength = 0 ;
			while ((itsElementTableLength < itsElementTable.Length)
			 && (itsElementTable[itsElementTableLength] != 0))
			 itsElementTableLength++ ;
		}
		else
		{
			MakeSeqTable () ;
			MakeElementTable () ;
			UserPrefsManager.SetIntTable ("A100001",
			 itsElementTable) ;
		}
	}
	
	// Function "MakeSeqTable"
	void MakeSeqTable ()
	{
		int aCount ;
		int[] aIndex ;
		int[] aField ;
		int[] aPrime ;	
		// 7! = 5040 orderings of the seven indices.
		itsSeqTable = new int[5040] ;
		aCount = 0 ;
		aIndex = new int[7] ;
		aField = new int[6] ;
		aPrime = new int[7] ;
		aPrime[0] = 2 ;
		aPrime[1] = 3 ; 
		aPrime[2] = 5 ; 
		aPrime[3] = 7 ; 
		aPrime[4] = 11 ; 
		aPrime[5] = 13 ; 
		aPrime[6] = 17 ; 
		// Each prime stands for one index. A candidate is skipped when its prime already divides
		// the running product, so each index appears once per ordering. For example, after indices
		// 0 and 1 the product is 6, so both are rejected at the next level.
		for (aIndex[0] = 0; aIndex[0] < 7; aIndex[0]++)
		{
			aField[0] = aPrime[aIndex[0]] ;
			for (aIndex[1] = 0;
			 aIndex[1] < 7; aIndex[1]++)
			{
				if (0 < aField[0] % aPrime[aIndex[1]])
				{
					aField[1] = aField[0] 
					 * aPrime[aIndex[1]] ;
					for (aIndex[2] = 0;
					 aIndex[2] < 7; aIndex[2]++)
					{
						if (0 < aField[1] 
						 % aPrime[aIndex[2]])
						{
							aField[2] = aField[1]
							 * aPrime[aIndex[2]] ;	
							for (aIndex[3] = 0;
							 aIndex[3] < 7; 
							  aIndex[3]++)
							 {
								if (0 < aField[2] 
								 % aPrime[aIndex[3]])
								{
									aField[3] = aField[2]
									 * aPrime[aIndex[3]] ;
									for (aIndex[4] = 0;
									 aIndex[4] < 7; 
									  aIndex[4]++)
									 {
										if (0 < aField[3] 
										 % aPrime[aIndex[4]])
										{
											aField[4] = aField[3]
											 * aPrime[aIndex[4]] ;	
											for (aIndex[5] = 0;
											 aIndex[5] < 7; 
											  aIndex[5]++)
											 {
												if (0 < aField[4] 
												 % aPrime[aIndex[5]])
												{
													aField[5] = aField[4]
													 * aPrime[aIndex[5]] ;
													for (aIndex[6] = 0;
													 aIndex[6] < 7; 
													  aIndex[6]++)
													 {
														if (0 < aField[5] 
														 % aPrime[aIndex[6]])
														{
															// Packs the ordering with aIndex[0] as the millions
															// digit; the ordering 0,1,2,3,4,5,6 gives 123456.
															itsSeqTable[aCount] = 
															 (aIndex[0] * 1000000)
															 + (aIndex[1] * 100000)
															 + (aIndex[2] * 10000)
															 + (aIndex[3] * 1000) 
															 + (aIndex[4] * 100)
															 + (aIndex[5] * 10) 
															 + aIndex[6] ;
															aCount++ ;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
		}
	}
	
	// Function "MakeElementTable"
	void MakeElementTable () 
	{
		int aCount ;
		int aField ;
		int[] aOperation ;
		int aSelected ;
		int aUpCount ;
		int aIndex ;
		bool aFound ;
		itsElementTable = new int[210] ;
		aCount = 0 ;
		aField = 0 ;
		for (aField = 0; aField < 5040; aField++)
		{
			aOperation = SeqToElements 
			 (itsSeqTable[aField]) ;
			aUpCount = 0 ;
			for (aIndex = 0; 
			 aIndex < 7; aIndex++)
			{
				if (aOperation[aIndex] == 1)
				 aUpCount++ ;  
			}
			// Keeps only outcomes in which three or four of the seven elements equal 1.
			if ((aUpCount == 3) || (aUpCount == 4))
			{
				aSelected = 
				  (aOperation[0] * 1000000)
				  + (aOperation[1] * 100000)
				  + (aOperation[2] * 10000)
				  + (aOperation[3] * 1000) 
				  + (aOperation[4] * 100)
				  + (aOperation[5] * 10) 
				  + aOperation[6] ;
				aFound = false ;
				// A linear search keeps each outcome only once.
				for (aIndex = 0;
				  aIndex < aCount;
				   aIndex++)
				{
					if (itsElementTable[aIndex]
					 == aSelected)
					{
						aFound = true ;
						break ;
					}
				}
				if (aFound)
				{					
				}
				else
				{
					itsElementTable[aCount] 
					 = aSelected ;
					aCount++ ;
				}
			}
		}
		itsElementTableLength = aCount ;
	}
	
	// Function "SeqToElements"
	int[] SeqToElements (int theSeq)
	{
		int[] aOp ;
		int aField ;
		int bOp ;
		int aSelected ;
		aOp = new int[7] ;
		for (aSelected = 0; 
		 aSelected < 7; aSelected++)
		{
			aOp[aSelected] = 0 ;
		}
		aField = theSeq ;
		for (aSelected = 0; 
		  aSelected < 7; aSelected++)
		{
			// Digits are read from the least significant end, so the ordering is played from
			// aIndex[6] back to aIndex[0].
			bOp = aField % 10 ; 
			aField /= 10 ;
			// The chosen element is set to 1, and then only neighbours that are already set
			// change. ((x + 4) % 6) + 1 steps down cyclically within 1..6 (1 becomes 6), and (x %
			// 6) + 1 steps up (6 becomes 1). Since each index is chosen once, all seven end
			// between 1 and 6.
			aOp[bOp] = 1 ; 
			switch (bOp)
			{
			case 0 :
				if (0 < aOp[1])
				 aOp[1] = ((aOp[1] + 4) % 6) + 1 ;
				if (0 < aOp[2])
				 aOp[2] = ((aOp[2] + 4) % 6) + 1 ;
				if (0 < aOp[3])
				 aOp[3] = ((aOp[3] + 4) % 6) + 1 ;
				if (0 < aOp[6])
				 aOp[6] = (aOp[6] % 6) + 1 ;
				if (0 < aOp[5])
				 aOp[5] = (aOp[5] % 6) + 1 ;
				if (0 < aOp[4])
				 aOp[4] = (aOp[4] % 6) + 1 ;
				break ;
			case 1 :
				if (0 < aOp[2])
				 aOp[2] = ((aOp[2] + 4) % 6) + 1 ;
				if (0 < aOp[6])
				 aOp[6] = (aOp[6] % 6) + 1 ;
				if (0 < aOp[0])
				 aOp[0] = (aOp[0] % 6) + 1 ;
				break ;
			case 2 :
				if (0 < aOp[1])
				 aOp[1] = (aOp[1] % 6) + 1 ;
				if (0 < aOp[0])
				 aOp[0] = (aOp[0] % 6) + 1 ;
				if (0 < aOp[3])
				 aOp[3] = (aOp[3] % 6) + 1 ;
				break ;
			case 3 :
				if (0 < aOp[2])
				 aOp[2] = ((aOp[2] + 4) % 6) + 1 ;
				if (0 < aOp[0])
				 aOp[0] = (aOp[0] % 6) + 1 ;
				if (0 < aOp[4])
				 aOp[4] = (aOp[4] % 6) + 1 ;
				break ;
			case 4 :
				if (0 < aOp[0])
				 aOp[0] = ((aOp[0] + 4) % 6) + 1 ;
				if (0 < aOp[3])
				 aOp[3] = ((aOp[3] + 4) % 6) + 1 ;
				if (0 < aOp[5])
				 aOp[5] = (aOp[5] % 6) + 1 ;
				break ;
			case 5 :
				if (0 < aOp[6])
				 aOp[6] = ((aOp[6] + 4) % 6) + 1 ;
				if (0 < aOp[0])
				 aOp[0] = ((aOp[0] + 4) % 6) + 1 ;
				if (0 < aOp[4])
				 aOp[4] = ((aOp[4] + 4) % 6) + 1 ;
				break ;
			case 6 :
				if (0 < aOp[1])
				 aOp[1] = ((aOp[1] + 4) % 6) + 1 ;
				if (0 < aOp[0])
				 aOp[0] = ((aOp[0] + 4) % 6) + 1 ;
				if (0 < aOp[5])
				 aOp[5] = (aOp[5] % 6) + 1 ;
				break ;
			}
		}
		return aOp ;
	}
	
	// Function "GetInitialState"
	public int[] GetInitialState ()
	{
		int[] aOp ;
		int aField ;
		int aSelected ;
		aOp = new int[7] ;
		// Random.Range with ints excludes the upper bound, so only used entries are picked.
		aField = itsElementTable[Random.Range 
		             (0, itsElementTableLength)] ;
		// Unpacks in reverse so that aOp[0] gets the most significant digit, matching
		// MakeElementTable; 1234561 gives 1,2,3,4,5,6,1.
		for (aSelected = 6; 
		      aSelected >= 0; aSelected--)
		{
			aOp[aSelected] = aField % 10 ; 
			aField /= 10 ;
		}
		return aOp ;
	}
}
