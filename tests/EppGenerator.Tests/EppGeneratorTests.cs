/*
 * Checks the text from EppGenerator.GenerujDlaBiura by splitting it into lines and comma-separated
 * fields, then comparing fixed line indexes and field positions. Builders make customers and
 * documents, Linie runs the generator, and Naglowki and Sekcja pick out document header lines and
 * named sections. The cases cover a single FS, KFS corrections, card payments, several documents
 * with an optional customer dictionary, and decimal formatting under a comma-decimal culture.
 */
using PreObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Xunit;

/// <summary>
/// Tests of EppGenerator.GenerujDlaBiura, read line by line and field by field.
/// </summary>
public class EppGeneratorTests
{
    private static PreKontrahent Klient(string symbol)
    {
        return new PreKontrahent { Symbol = symbol, Nazwa = "Firma " + symbol, Miejscowosc = "Kraków", KodPocztowy = "30-001", Ulica = "Długa 1", NIP = "1234567890" };
    }

    /// <summary>
    /// The date fills both Data and DataZakonczeniaDostawy, and the term is 0 days, so every date
    /// field equals this date unless a test changes it.
    /// </summary>
    private static PreDokument Dokument(string numer, DateTime data, decimal netto, decimal vat, decimal brutto, string platnosc = "Przelew")
    {
        return new PreDokument
        {
            NumerDokumentu = numer, Data = data, DataZakonczeniaDostawy = data, NettoRazem = netto, VatRazem = vat, BruttoRazem = brutto,
            StawkaVAT = 23, PlatnoscForma = platnosc, PlatnoscTermin = 0
        };
    }

    /// <summary>
    /// slownik is passed through unchanged and is null by default.
    /// </summary>
    private static string[] Linie(List<PreDokument> dokumenty, List<PreKontrahent> klienci, List<PreKontrahent> slownik = null)
    {
        return new EppGenerator().GenerujDlaBiura(dokumenty, klienci, slownik).Split(Environment.NewLine);
    }

    /// <summary>
    /// The header lines of the documents, split into fields.
    /// </summary>
    private static List<string[]> Naglowki(string[] linie)
    {
        // Fields are split on every comma with no quote handling, so the field indexes used below
        // hold only while no quoted value contains a comma.
        return linie.Where(l => l.StartsWith("\"FS\",") || l.StartsWith("\"KFS\",")).Select(l => l.Split(',')).ToList();
    }

    /// <summary>
    /// The lines of the section whose [NAGLOWEK] names it, up to the next blank line.
    /// </summary>
    private static List<string> Sekcja(string[] linie, string nazwa)
    {
        // SkipWhile stops at the quoted section name. Skip(3) drops that line and the two after
        // it, and TakeWhile stops at the first empty line. A missing name yields an empty list.
        return linie.SkipWhile(l => l != "\"" + nazwa + "\"").Skip(3).TakeWhile(l => l != "").ToList();
    }

    [Fact]
    public void JedenDokumentFS()
    {
        string[] linie = Linie(new List<PreDokument> { Dokument("1/2024", new DateTime(2024, 1, 10), 100.50m, 23.12m, 123.62m) }, new List<PreKontrahent> { Klient("K1") });

        Assert.Equal("[INFO]", linie[0]);
        // The info line ends with the earliest and latest document dates, here both 10 January
        // 2024.
        Assert.StartsWith("\"1.05.4\",0,1250,", linie[1]);
        Assert.EndsWith(",\"1111111111\",\"MAG\",\"Główny\",\"Magazyn główny\",,1,20240110000000,20240110000000,\"Szef\",20151125120513,\"Polska\",\"PL\",,0", linie[1]);
        // Index 4 holds the header: amounts print with two decimals (100.50, 23.12, 123.62) and
        // dates as yyyyMMddHHmmss.
        Assert.Equal("\"FS\",1,0,1,,,\"1/2024\",,,,,\"K1\",\"Firma K1\",\"Firma K1\",\"Kraków\",\"30-001\",\"Długa 1\",\"1234567890\",\"Sprzedaż\",\"Sprzedaż dla klienta\",,20240110000000,20240110000000,,1,1,\"Detaliczna\",100.50,23.12,123.62,0.0000,,0.0000,,20240110000000,0.0000,123.62,0,0,1,0,\";Szef\",,,0.0000,0.0000,\"PLN\",1.0000,,,,,0,0,0,,0.0000,,0.0000,\"Polska\",\"PL\",0", linie[4]);
        // Index 7 holds the VAT row: the rate appears as "23" and as 23.0000, followed by net, VAT
        // and gross twice.
        Assert.Equal("\"23\",23.0000,100.50,23.12,123.62,100.50,23.12,123.62,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000", linie[7]);
        Assert.Equal(new[] { "0,\"K1\",\"Firma K1\",\"Firma K1\",\"Kraków\",\"30-001\",\"Długa 1\",\"1234567890\",,,,,,,,,,,,,,,,,,,,,,\"Polska\",\"PL\",0" }, Sekcja(linie, "KONTRAHENCI"));
        Assert.Equal(new[] { "\"FS 1/2024\",20240110000000" }, Sekcja(linie, "DATYZAKONCZENIA"));
    }

    [Fact]
    public void KorektaKFS()
    {
        PreDokument ujemnaNetto = Dokument("2/2024", new DateTime(2024, 2, 1), -100.50m, -23.12m, -123.62m, "Karta");
        ujemnaNetto.NumerDokumentuKorygowanego = "1/2024";
        ujemnaNetto.DataKorygowanego = new DateTime(2024, 1, 10);
        PreDokument dodatniaNetto = Dokument("3/2024", new DateTime(2024, 2, 1), 10.00m, -12.30m, -2.30m);
        dodatniaNetto.NumerDokumentuKorygowanego = "1/2024";
        dodatniaNetto.DataKorygowanego = new DateTime(2024, 1, 10);

        string[] linie = Linie(new List<PreDokument> { ujemnaNetto, dodatniaNetto }, new List<PreKontrahent> { Klient("K1"), Klient("K1") });
        List<string[]> naglowki = Naglowki(linie);

        Assert.Equal(new[] { "\"KFS\"", "\"2/2024\"", "\"1/2024\"", "20240110000000" }, naglowki[0].Take(1).Concat(naglowki[0].Skip(6).Take(3)));
        // All-negative totals print unsigned, so -100.50 becomes 100.50. The mixed-sign document
        // keeps 10.00, -12.30 and -2.30.
        Assert.Equal(new[] { "100.50", "23.12", "123.62" }, naglowki[0].Skip(27).Take(3));
        // A card payment puts the payment identifier in field 55 and the gross amount in field 56.
        Assert.Equal(new[] { "\"tpay\"", "123.62" }, naglowki[0].Skip(55).Take(2));
        Assert.StartsWith("\"23\",23.0000,100.50,23.12,123.62,100.50,", linie[7]);
        Assert.Equal(new[] { "10.00", "-12.30", "-2.30" }, naglowki[1].Skip(27).Take(3));
        Assert.Equal(new[] { "\"KFS 2/2024\",20240201000000", "\"KFS 3/2024\",20240201000000" }, Sekcja(linie, "DATYZAKONCZENIA"));
    }

    [Fact]
    public void PlatnoscKartaBezWzgleduNaWielkoscLiter()
    {
        string[] linie = Linie(
            new List<PreDokument> { Dokument("1/2024", new DateTime(2024, 1, 10), 1m, 0.23m, 1.23m, "KARTA"), Dokument("2/2024", new DateTime(2024, 1, 10), 1m, 0.23m, 1.23m, "Gotówka") },
            new List<PreKontrahent> { Klient("K1"), Klient("K1") });
        List<string[]> naglowki = Naglowki(linie);

        // Upper-case KARTA still matches. Gotówka leaves field 55 empty and sets field 56 to
        // 0.0000.
        Assert.Equal(new[] { "\"tpay\"", "1.23" }, naglowki[0].Skip(55).Take(2));
        Assert.Equal(new[] { "", "0.0000" }, naglowki[1].Skip(55).Take(2));
    }

    [Fact]
    public void WieleDokumentow()
    {
        // A Data of 5 March 2024 plus a PlatnoscTermin of 14 gives the due date 19 March 2024,
        // checked in field 34.
        PreDokument pozny = Dokument("1/2024", new DateTime(2024, 3, 5), 1m, 0.23m, 1.23m);
        pozny.PlatnoscTermin = 14;
        List<PreDokument> dokumenty = new List<PreDokument> { pozny, Dokument("2/2024", new DateTime(2024, 1, 10), 1m, 0.23m, 1.23m), Dokument("3/2024", new DateTime(2024, 2, 1), 1m, 0.23m, 1.23m) };
        List<PreKontrahent> klienci = new List<PreKontrahent> { Klient("K1"), Klient("K2"), Klient("K1") };

        string[] linie = Linie(dokumenty, klienci);
        List<string[]> naglowki = Naglowki(linie);

        // The date range takes the earliest and latest Data (10 January and 5 March), even though
        // the list is not in date order.
        Assert.Equal(new[] { "20240110000000", "20240305000000" }, linie[1].Split(',').Skip(16).Take(2));
        // Field 3 numbers the documents in list order, and field 11 takes the symbol of the
        // customer at the same index.
        Assert.Equal(new[] { "1", "2", "3" }, naglowki.Select(n => n[3]));
        Assert.Equal(new[] { "\"K1\"", "\"K2\"", "\"K1\"" }, naglowki.Select(n => n[11]));
        Assert.Equal("20240319000000", naglowki[0][34]);
        // Without a dictionary, KONTRAHENCI gets one row per document, so K1 repeats.
        Assert.Equal(new[] { "\"K1\"", "\"K2\"", "\"K1\"" }, Sekcja(linie, "KONTRAHENCI").Select(l => l.Split(',')[1]));

        // With a dictionary, the section lists the dictionary's entries instead.
        linie = Linie(dokumenty, klienci, new List<PreKontrahent> { Klient("K1"), Klient("K2") });

        Assert.Equal(new[] { "\"K1\"", "\"K2\"" }, Sekcja(linie, "KONTRAHENCI").Select(l => l.Split(',')[1]));
    }

    [Fact]
    public void KwotyZKropkaWPolskiejKulturze()
    {
        CultureInfo poprzednia = CultureInfo.CurrentCulture;
        // pl-PL writes decimals with a comma, but the assertions require a dot.
        CultureInfo.CurrentCulture = new CultureInfo("pl-PL");
        try
        {
            string[] linie = Linie(new List<PreDokument> { Dokument("1/2024", new DateTime(2024, 1, 10), 100.50m, 23.12m, 123.62m) }, new List<PreKontrahent> { Klient("K1") });

            Assert.Equal(new[] { "100.50", "23.12", "123.62" }, Naglowki(linie)[0].Skip(27).Take(3));
            Assert.StartsWith("\"23\",23.0000,100.50,23.12,123.62,", linie[7]);
        }
        finally
        {
            // Restoring the culture keeps the change from reaching later code on this thread.
            CultureInfo.CurrentCulture = poprzednia;
        }
    }
}
