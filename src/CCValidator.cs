/*
 * Checks card numbers and expiry dates held in static state shared by all callers. Setting Number
 * strips non-digits, and setting Expiration normalizes the month and year. CreditCardType
 * classifies the stored number by its length and leading digits, and CardType maps that code to a
 * name. IsValid uses a weighted mod-11 check for shorter Isracard-type numbers and a mod-10 check
 * otherwise, then requires ValidLength to accept the length for the type. Expired compares the
 * stored month and year with the clock, and TestIsraeliID separately validates a nine-digit ID
 * passed in.
 */
using System;
using System.Text.RegularExpressions;

namespace TelroNix
{
	public class CCValidator
	{
		private const int CC_AMERICAN_EXPRESS = 1;
		private const int CC_MASTER_CARD = 2;
		private const int CC_DINERS_CLUB = 3;
		private const int CC_DISCOVER = 4;
		private const int CC_EN_ROUTE = 5;
		private const int CC_VISA = 6;
		private const int CC_JCB = 7;
		private const int CC_ISRACARD_REGULAR = 8;
		/// <summary>
		/// Shares the value 8 with the regular Isracard code, so both names match the same switch
		/// case.
		/// </summary>
		private const int CC_ISRACARD_16DIGITS = 8;

		/// <summary>
		/// These fields are static, so one value at a time is shared by every caller; Number and
		/// Expiration must be set before the checks that read them.
		/// </summary>
		private static string CCNumber;
		private static string CCExpM;
		private static string CCExpY;

		public CCValidator()
		{
		}

		private static string NumbersOnly(string Number)
		{
			// Removes every character outside 0-9, so "4111-1111 1111" becomes "411111111111".
			Regex remove = new Regex("[^0-9]");
			return remove.Replace(Number, "");
		}

		private static bool IsMod10Valid()
		{
			bool result = false;
			int rev, val = 0;
			string nstr;
			int i, length, odd = 0;
			string validate = CCNumber;

			length = validate.Length - 1;

			// Walks from the rightmost digit with odd starting at 1, so every second digit from
			// the right is doubled and a two-digit product adds its digit sum; for "18", the 8
			// adds 8 and the 1 doubles to 2, for a total of 10, which passes.
			for( i = length, odd = 1; i >= 0; i--, odd++)
			{
				rev = Convert.ToInt32(validate.Substring(i,1));
				if( (odd % 2) == 0)
				{
					rev = rev * 2;
					nstr = rev.ToString();
					for(int z = 0; z <= nstr.Length - 1; z++)
						val = val + Convert.ToInt32(nstr.Substring(z,1));
				}
				else
					val = val + rev;
			}

			if ( (val % 10) == 0 )
				result = true;
			return result;
		}

        public static bool TestIsraeliID(string strID)
        {
            bool result = false;
            int digit = 0;
            int position = 1;
            int sum = 0;
            strID = NumbersOnly(strID);
            // Only nine digits after stripping are accepted; the ninth is the check digit, and the
            // first eight are summed with weights alternating 1 and 2.
            if (strID.Length != 9) { return result; }
            string checkDigit = strID[strID.Length - 1].ToString();
            for (int i = 1; i < 9; i++)
            {
                digit = Convert.ToInt32(strID.Substring(i - 1, 1));
                if ((position % 2) == 0)
                {
                    digit *= 2;
                    string doubled = digit.ToString();
                    for (int j = 0; j < doubled.Length; j++)
                    {
                        sum += Convert.ToInt32(doubled.Substring(j, 1));
                    }
                }
                else
                {
                    sum += digit;
                }
                position++;
            }
            // Takes the last character of 10 minus the sum mod 10, so a sum of 23 expects 7, and a
            // sum of 30 gives "10" and expects 0.
            string expectedDigit = Convert.ToString(10 - (sum % 10)).Substring(Convert.ToString(10 - (sum % 10)).Length - 1);
            int expected = Convert.ToInt32(expectedDigit);
            if (Convert.ToInt32(checkDigit) == expected)
            {
                result = true;
            }
            return result;
        }
		private static bool IsMod11Valid()
		{
			int val, multiplier, weight = 0;
			string Number = CCNumber;
			// An eight-digit number is padded to nine so the weights run from 9 down to 1 starting
			// at the first digit; the number passes when the weighted sum is a multiple of 11.
			if (Number.Length == 8)
				Number = "0" + Number;
			for (int i = 1; i <= Number.Length; i++)
			{
				val = Convert.ToInt32(Number.Substring(i-1,1));
				multiplier = 10 - i;
				weight = weight + (val * multiplier);
			}
			if ( weight % 11 == 0 )
				return true;
			else
				return false;
		}

		private static bool ValidLength()
		{
			int len = CCNumber.Length;

			// Any type code without a case here, including 0 for fewer than eight digits, falls
			// through to false.
			switch(CreditCardType())
			{
				case CC_AMERICAN_EXPRESS:
					if (len == 15) 
						return true;
					break;

				case CC_DINERS_CLUB:
					if (len == 14)
						return true;
					break;

				case CC_DISCOVER:
					if (len == 16)
						return true;
					break;

				case CC_EN_ROUTE:
					if (len == 15)
						return true;
					break;

				case CC_MASTER_CARD:
					if (len == 16)
						return true;
					break;

				case CC_VISA:
					if (len == 13 || len == 16)
						return true;
					break;

				case CC_JCB:
					if (len == 15 || len == 16)
						return true;
					break;

				case CC_ISRACARD_REGULAR:
					if(len == 8 || len == 9 || len == 16)
						return true;
					break;
			}

			return false;
		}

		private static bool ValidExpiry()
		{
			bool result = false;
			// The month must be 1-12 and the year no earlier than the current year; in the current
			// year the month must be later than the current month, so a card expiring this month
			// fails.
			int thisYear = DateTime.Now.Year;

			// Validate the month entered
			if (Convert.ToInt32(CCExpM) < 1 || Convert.ToInt32(CCExpM) > 12)
				return result;
			else
				if (Convert.ToInt32(CCExpY) < thisYear)
					return result;

			if (Convert.ToInt32(CCExpY) == thisYear)
				if (Convert.ToInt32(CCExpM) <= DateTime.Now.Month)
					return result;

			return true;
		}

		private static int CreditCardType()
		{
			int CCType = 0;

			// Fewer than eight digits gives type 0, which CardType shows as Invalid. Eight or nine
			// digits always mean Isracard, while longer numbers are matched by prefix in the order
			// below and fall back to Isracard when none matches.
			if (CCNumber.Length < 8)
				return CCType;

			else
			{
				if(CCNumber.Length == 8 || CCNumber.Length == 9)
					CCType = CC_ISRACARD_REGULAR;
				else
				{
					string firstFour;

					if (CCNumber.Length > 4)
						firstFour = CCNumber.Substring(0,4);
					else
						firstFour = CCNumber;

					string begin34 = CCNumber.Substring(0,2);

					if(firstFour.Equals("1800") || firstFour.Equals("2131"))
						CCType = CC_JCB;
					else
					{
						if (firstFour.Equals("2014") || firstFour.Equals("2149"))
							CCType = CC_EN_ROUTE;
						else
						{
							if (firstFour.Equals("6011"))
								CCType = CC_DISCOVER;
							else
							{
								if (begin34.Equals("34") || begin34.Equals("37"))
									CCType = CC_AMERICAN_EXPRESS;
								else
								{
									if (begin34.Equals("36") || begin34.Equals("38"))
										CCType = CC_DINERS_CLUB;
									else
									{
										if (begin34.Equals("51") || begin34.Equals("52") || begin34.Equals("53") || begin34.Equals("54") || begin34.Equals("55"))
											CCType = CC_MASTER_CARD;
										else
										{
											if(CCNumber[0] == '4')
												CCType = CC_VISA;
											else
												CCType = CC_ISRACARD_REGULAR;
										}
									}
								}
							}
						}
					}
				}
				return CCType;
			}
		}

		//return the credit card number based on the submission
		public static string Number
		{
			get => CCNumber;
			set => CCNumber = NumbersOnly(value);
		}

		public static string Expiration
		{
			get
			{
				return CCExpM + "/" + CCExpY;
			}
			set
			{
				// The value must contain '/'. A one-character month gets a leading zero and a year
				// shorter than four characters is offset by 2000, so "3/27" is stored as "03" and
				// "2027".
				string[] temp = value.Split('/');
				if (temp[0].Length < 2)
					temp[0] = "0" + temp[0];
				if (temp[1].Length < 4)
					temp[1] = (Convert.ToInt32(temp[1]) + 2000).ToString();
				CCExpM = temp[0];
				CCExpY = temp[1];
			}
		}

		public static string CardType
		{
			get
			{
				switch (CreditCardType())
				{
					case CC_VISA:
						return "Visa";
					case CC_MASTER_CARD:
						{
							return "Master Card";
						}
					case CC_AMERICAN_EXPRESS:
						{
							return "American Express";
						}
					case CC_JCB:
						{
							return "JCB";
						}
					case CC_DINERS_CLUB:
						{
							return "Diner's Club";
						}
					case CC_EN_ROUTE:
						{
							return "EnRoute";
						}
					case CC_DISCOVER:
						{
							return "Discover";
						}
					case CC_ISRACARD_REGULAR:
						{
							return "IsraCard";
						}
					default:
						return "Invalid";
				}
			}
		}

		public static bool IsValid
		{
			get
			{
				// A null or empty number is rejected before CreditCardType, which reads its
				// length.
				if (CCNumber == null || CCNumber.Equals(""))
					return false;
				else
				{
					// A 16-digit Isracard-type number takes the mod-10 path; shorter ones take
					// mod-11.
					if(CreditCardType() == CC_ISRACARD_REGULAR && CCNumber.Length != 16)
					{
						if(IsMod11Valid() && ValidLength())
							return true;
					}
					else if (IsMod10Valid() && ValidLength())
						return true;
					return false;
				}
			}
		}

		public static bool Expired
		{
			get
			{
				// Expired is the negation of ValidExpiry, so an out-of-range month also counts as
				// expired.
				if (!ValidExpiry())
					return true;
				else
					return false;
			}
		}
	}
}
