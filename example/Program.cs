/*
 * Builds one buyer, a card-paid invoice and a correction that negates the invoice's amounts, and
 * passes both documents to EppGenerator.GenerujDlaBiura. It then writes the returned EPP text to
 * the console.
 */
using PreObjects;
using System;
using System.Collections.Generic;

/// <summary>
/// Exports an FS paid by card and the KFS that corrects it, both for one buyer, and prints the EPP text.
/// </summary>
public static class Program
{
    public static void Main()
    {
        PreKontrahent klient = new PreKontrahent { Symbol = "K001", Nazwa = "Jan Kowalski", Miejscowosc = "Kraków", KodPocztowy = "30-001", Ulica = "Długa 1", NIP = "1234567890" };
        PreDokument faktura = new PreDokument
        {
            NumerDokumentu = "1/2024", Data = new DateTime(2024, 1, 10), DataZakonczeniaDostawy = new DateTime(2024, 1, 10),
            NettoRazem = 100.00m, VatRazem = 23.00m, BruttoRazem = 123.00m, StawkaVAT = 23, PlatnoscForma = "Karta", PlatnoscTermin = 0
        };
        // The correction points back at the invoice: NumerDokumentuKorygowanego and
        // DataKorygowanego repeat the invoice's number and date.
        PreDokument korekta = new PreDokument
        {
            NumerDokumentu = "1/2024/K", NumerDokumentuKorygowanego = "1/2024", DataKorygowanego = new DateTime(2024, 1, 10),
            Data = new DateTime(2024, 1, 15), DataZakonczeniaDostawy = new DateTime(2024, 1, 15),
            NettoRazem = -100.00m, VatRazem = -23.00m, BruttoRazem = -123.00m, StawkaVAT = 23, PlatnoscForma = "Karta", PlatnoscTermin = 0
        };

        // The customer list pairs with the document list by index, so the same buyer is listed
        // once per document.
        string epp = new EppGenerator().GenerujDlaBiura(new List<PreDokument> { faktura, korekta }, new List<PreKontrahent> { klient, klient });
        Console.Write(epp);
    }
}
