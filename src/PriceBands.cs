/*
 * Loads all price bands once from CDataAccess and keeps that list in step with storage, since
 * additions and deletions change the list and call the matching CDataAccess method. Dispose only
 * empties the list.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Collections.Generic;

using PelviMexDatabaseUtilities;
using PelviMexUtilities;

namespace TelraDor
{
	public sealed class PriceBands : IDisposable
	{
		private CDataAccess FDataAccess;
		private List<PriceBand> FBands;
		
		public PriceBands(CDataAccess DataAccess)
		{
			FDataAccess = DataAccess;
			FBands = FDataAccess.GetPriceBands();
		}
		
		public List<PriceBand> Bands
		{
			get {return FBands;}
		}
		
		public void AddPriceBand(PriceBand PB)
		{
			FBands.Add(PB);
			SavePriceBand(PB);
		}
		
		public void SavePriceBand(PriceBand PB)
		{
			FDataAccess.SavePriceBand(PB);
		}
		
		public void DeletePriceBand(PriceBand PB)
		{
			FBands.Remove(PB);
			FDataAccess.DeletePriceBand(PB);
		}
		
		/// <summary>
		/// Returns the first band whose GetID matches, or null.
		/// </summary>
		public PriceBand BandWithID(int ID)
		{
			foreach (PriceBand PB in FBands)
			{
				if (PB.GetID() == ID)
				{
					return PB;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Tries the prefix followed by 1, 2, 3 and so on, scanning every band again after each
		/// step. If names prefix+"1" and prefix+"2" exist, the result is prefix+"3". Names must
		/// match exactly, including case.
		/// </summary>
		public string NewPriceBandName
		{
		    get 
		    {
		       	int Count = 1;
		       	string Prefix = CLanguageLookup.MiscText.PRICEBAND;
		       	string Result = Prefix + Count.ToString();
		       	
		       	bool Finished = false;
		       	while (!Finished)
		       	{
		       		Finished = true;
		       		foreach (PriceBand PB in Bands)
		       		{
		       			if (PB.Name.Equals(Result))
		       			{
		       				Finished = false;
		       				break;
		       			}		       		
		       		}
		       		
		       		if (!Finished)
		       		{
		       			Count++;
		       			Result = Prefix + Count.ToString();
		       		}
		       	}
		       	
				return Result;
			}
		}

        public void Dispose()
        {
            FBands.Clear();
        }
	}
}
