using System;
using TelroNix;

// Usage: dotnet run --project example -- "<card number>" <M/YY> [<Israeli ID>]
CCValidator.Number = args[0];
CCValidator.Expiration = args[1];
Console.WriteLine("Number: " + CCValidator.Number);
Console.WriteLine("CardType: " + CCValidator.CardType);
Console.WriteLine("IsValid: " + CCValidator.IsValid);
Console.WriteLine("Expiration: " + CCValidator.Expiration);
Console.WriteLine("Expired: " + CCValidator.Expired);
if (args.Length > 2)
	Console.WriteLine("IsraeliID: " + CCValidator.TestIsraeliID(args[2]));
