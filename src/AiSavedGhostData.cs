/*
 * A plain data holder that keeps four strings for a saved AI ghost. Getter methods read the
 * values, setter methods replace them one at a time, and a debug method logs all four on a single
 * line.
 */
using UnityEngine;

	public class AiSavedGhostData
	{
		private string rating;
		private string carDetails;
		private string buttonInput;
		private string posAndRots;

		/// <summary>
		/// The arguments are stored as given with no checks, so any of them may be null.
		/// </summary>
		public AiSavedGhostData(string rating, string carDetails, string buttonInput, string posAndRots)
		{
			this.rating = rating;
			this.carDetails = carDetails;
			this.buttonInput = buttonInput;
			this.posAndRots = posAndRots;
		}

		public string Rating()
		{
			return rating;
		}

		public string CarDetails()
		{
			return carDetails;
		}
		
		public string ButtonInput()
		{
			return buttonInput;
		}
		
		public string PosAndRots()
		{
			return posAndRots;
		}

        public void SetRating(string _rating)
        {
            rating = _rating;
        }

		public void SetCarDetails(string _carDetails)
		{
			carDetails = _carDetails;
		}

        public void SetButtonInput(string _buttonInput)
        {
            buttonInput = _buttonInput;
        }

        public void SetPosAndRots(string _posAndRots)
        {
            posAndRots = _posAndRots;
        }

		public void PrintAiSavedGhostData()
		{
			// A null field prints as nothing here, because C# string concatenation treats null as
			// an empty string.
			Debug.Log("rating: " + rating + "     carDetails: " + carDetails + "     buttonInput: " + buttonInput + "     posAndRots: " + posAndRots);
		}
	}
