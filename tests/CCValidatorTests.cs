/*
 * Sets the static validator's number or expiry string and then reads the properties derived from
 * it, so each test overwrites the shared state before it asserts. It also checks the Israeli ID
 * helper on its own, which needs no prior state.
 */
using System;
using TelroNix;
using Xunit;

namespace TelroNix.Tests
{
	// One class only: CCValidator keeps its state in static fields, and xunit runs classes in parallel.
	public class CCValidatorTests
	{
		private static string MonthYear(int month, int year)
		{
			// Builds the "M/YY" form, so (3, 2031) gives "3/31" because the year is reduced modulo
			// 100.
			return month + "/" + (year % 100);
		}

		[Fact]
		public void CardNumberIsCheckedAfterNonDigitsAreDropped()
		{
			CCValidator.Number = "4111 1111 1111 1111";
			// The stored number keeps only its digits, so the spaced input reads back as sixteen
			// digits.
			Assert.Equal("4111111111111111", CCValidator.Number);
			Assert.True(CCValidator.IsValid);
		}

		[Theory]
		[InlineData("4111111111111111", "Visa")]
		[InlineData("5555555555554444", "Master Card")]
		[InlineData("378282246310005", "American Express")]
		[InlineData("180000000000000", "JCB")]
		[InlineData("38520000023237", "Diner's Club")]
		[InlineData("201400000000000", "EnRoute")]
		[InlineData("12345679", "IsraCard")]
		[InlineData("1234567", "Invalid")]
		public void CardTypeIsNamedFromPrefixAndLength(string number, string type)
		{
			CCValidator.Number = number;
			Assert.Equal(type, CCValidator.CardType);
		}

		[Fact]
		public void DiscoverCardIsNamedAndValid()
		{
			CCValidator.Number = "6011111111111117";
			Assert.Equal("Discover", CCValidator.CardType);
			Assert.True(CCValidator.IsValid);
		}

		[Fact]
		public void ExpirationNextYearIsNotExpired()
		{
			int next = DateTime.Now.Year + 1;
			CCValidator.Expiration = MonthYear(3, next);
			// Reading the expiry back gives a two-digit month and a four-digit year, so "3/31"
			// comes back as "03/2031".
			Assert.Equal("03/" + next, CCValidator.Expiration);
			Assert.False(CCValidator.Expired);
		}

		[Fact]
		public void ExpiryRefusesBadMonthPastYearAndCurrentMonth()
		{
			DateTime now = DateTime.Now;
			CCValidator.Expiration = MonthYear(13, now.Year + 1);
			Assert.True(CCValidator.Expired);
			CCValidator.Expiration = MonthYear(12, now.Year - 1);
			Assert.True(CCValidator.Expired);
			// The current month and year count as expired.
			CCValidator.Expiration = MonthYear(now.Month, now.Year);
			Assert.True(CCValidator.Expired);
		}

		[Theory]
		[InlineData("000000018", true)]
		[InlineData("0000000-18", true)]
		[InlineData("000000019", false)]
		[InlineData("00000018", false)]
		public void IsraeliIdNeedsNineDigitsAndCheckDigit(string id, bool valid)
		{
			// The form with a dash passes, while the eight-digit form fails even though it has the
			// same digits.
			Assert.Equal(valid, CCValidator.TestIsraeliID(id));
		}

		[Theory]
		[InlineData("4111111111111112", false)]
		[InlineData("41111111111114", false)]
		[InlineData("12345679", true)]
		[InlineData("12345678", false)]
		[InlineData("123456789", true)]
		[InlineData("123456788", false)]
		[InlineData("6200000000000005", true)]
		[InlineData("", false)]
		public void NumberPassesOnlyItsChecksumAndLength(string number, bool valid)
		{
			// An empty number must be reported invalid.
			CCValidator.Number = number;
			Assert.Equal(valid, CCValidator.IsValid);
		}
	}
}
