using System;
using System.Linq;
using RENSATIX.Identification;
using RENSATIX.Identification.AAMVA;
using Xunit;

namespace ZalnoRo.Tests.Identification
{
	/// <summary>
	/// No licence key is set, so the reader runs in evaluation mode: every string comes back as
	/// "[Unlicensed] " and a shuffle of the decoded value, every date as today. The tests compare
	/// the shuffled characters with the value the decoder should have read.
	/// </summary>
	public class IdentificationReaderTests
	{
		// Made-up cards. Colorado (36020) and Texas (36015) have no shim; Florida (36010) has a
		// magstripe shim, New York (36001) a barcode shim, Iowa (36018) a magstripe shim without track 3.
		private const string Track1 = "%CODENVER^DOE$JANE$QUINN^1200 LARIMER ST^?";
		private const string Track2 = ";6360201234567890=290419900115?";
		private const string Track3 = "+!!80202      C               F507130BRNBLU?";

		private static void AssertDecoded(string expected, string actual)
		{
			Assert.StartsWith("[Unlicensed] ", actual);
			Assert.Equal(new string(expected.OrderBy(c => c).ToArray()), new string(actual.Substring(13).OrderBy(c => c).ToArray()));
		}

		[Fact]
		public void ReadData_Magstripe_DecodesTracksBehindLicenceCheck()
		{
			var data = new IdentificationReader().ReadData(Track1 + Track2 + Track3);

			AssertDecoded("DOE", data.LastName);
			AssertDecoded("JANE", data.FirstName);
			AssertDecoded("QUINN", data.MiddleName);
			AssertDecoded("1200 LARIMER ST", data.Address);
			AssertDecoded("DENVER", data.City);
			AssertDecoded("CO", data.State);
			AssertDecoded("80202", data.PostalCode);
			AssertDecoded("1234567890", data.DLNumber);
			AssertDecoded("36020", data.UserId);
			AssertDecoded("US", data.Country);
			Assert.Equal(DateTime.Today, data.BirthDate);
			Assert.Equal(DateTime.Today, data.ExpirationDate);
			Assert.Equal('X', data.Sex);
		}

		[Fact]
		public void ReadData_FloridaMagstripe_UsesShimForDLNumberAndBirthMonth99()
		{
			var data = new IdentificationReader().ReadData("%FLMIAMI^ROE$RICHARD^500 OCEAN DR^?;6360100612345678=290619909915?+!!33139      E               M600180BLKBRO?");

			AssertDecoded("F12345678", data.DLNumber);
			AssertDecoded("ROE", data.LastName);
			AssertDecoded("RICHARD", data.FirstName);
		}

		[Fact]
		public void ReadData_Barcode_DecodesElementsBehindLicenceCheck()
		{
			var data = new IdentificationReader().ReadData("@\n\u001e\rANSI 636015090002DL00410246ZT02870012DLDAQ12345678\nDCSDOE\nDACJANE\nDADQUINN\nDBB01151990\nDBA01152030\nDBC2\nDAG1200 CONGRESS AVE\nDAIAUSTIN\nDAJTX\nDAK787010000  \n");

			AssertDecoded("DOE", data.LastName);
			AssertDecoded("JANE", data.FirstName);
			AssertDecoded("QUINN", data.MiddleName);
			AssertDecoded("1200 CONGRESS AVE", data.Address);
			AssertDecoded("AUSTIN", data.City);
			AssertDecoded("TX", data.State);
			AssertDecoded("78701", data.PostalCode);
			AssertDecoded("12345678", data.DLNumber);
			AssertDecoded("36015", data.UserId);
			Assert.Equal(DateTime.Today, data.BirthDate);
		}

		[Fact]
		public void ReadData_NewYorkBarcode_UsesShimForFullNameOrder()
		{
			var data = new IdentificationReader().ReadData("@\n\u001e\rANSI 636001070002DL00410200ZN02410044DLDAQ123456789\nDAAJANE,QUINN,DOE\nDBB19900115\nDBA20300115\nDAG350 5TH AVE\nDAINEW YORK\nDAJNY\nDAK100010000\n");

			AssertDecoded("JANE", data.FirstName);
			AssertDecoded("QUINN", data.MiddleName);
			AssertDecoded("DOE", data.LastName);
			AssertDecoded("123456789", data.DLNumber);
		}

		[Fact]
		public void ReadData_NewYorkBarcode_ReadsNameWithoutMiddleName()
		{
			var data = new IdentificationReader().ReadData("@\n\u001e\rANSI 636001070002DL00410200ZN02410044DLDAQ123456789\nDAAJANE,DOE\nDBB19900115\nDBA20300115\nDAJNY\n");

			AssertDecoded("JANE", data.FirstName);
			AssertDecoded("DOE", data.LastName);
		}

		[Fact]
		public void ReadData_Magstripe_ReadsLeapDayBirthOnCardExpiringInCommonYear()
		{
			// Born 29 February 1992, expiring February 2027; California puts 99 in the birth month.
			Assert.NotNull(new IdentificationReader().ReadData(Track1 + Track2.Replace("=290419900115", "=270219920229") + Track3));
			Assert.NotNull(new IdentificationReader().ReadData(Track1 + Track2.Replace("636020", "636014").Replace("=290419900115", "=270219929929") + Track3));
		}

		[Fact]
		public void ReadData_UnreadableData_ThrowsReadException()
		{
			var reader = new IdentificationReader();

			Assert.Null(reader.ReadData(""));
			Assert.Equal("Unknown card type", Assert.Throws<AAMVAReadException>(() => reader.ReadData("not a licence")).Message);

			// A missing track fails the generic decoder; the Iowa shim reads cards without track 3.
			var ex = Assert.Throws<AAMVAReadException>(() => reader.ReadData(Track1 + Track2));
			Assert.Equal("Failed reading track 3", ex.Message);
			Assert.IsType<AAMVAFormatException>(ex.InnerException.InnerException);
			AssertDecoded("DOE", reader.ReadData(Track1 + Track2.Replace("636020", "636018")).LastName);
		}
	}
}
