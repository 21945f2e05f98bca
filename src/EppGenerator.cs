/*
 * Builds one export text of sales documents in a sectioned format, where each block is a
 * [NAGLOWEK] header followed by a [ZAWARTOSC] content part. GenerujDlaBiura drives the work. It
 * writes the [INFO] block from the earliest and latest document dates, then one header and content
 * pair per document through Generuj_Czesc1, pairing each document with the contractor at the same
 * list position. After that it writes a contractor list through Generuj_Czesc2 and several named
 * sections, of which only DATYZAKONCZENIA gets rows. The result is built by string concatenation
 * and returned, and no state is kept between calls.
 */
using PreObjects;
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// EppGenerator
/// </summary>
public class EppGenerator
{
    /// <summary>
    /// Returns the whole export text. preKlienci must hold at least as many entries as
    /// preDokumenty, because entry i of each list is paired. preKlienciSlownik is the list written
    /// to the KONTRAHENCI section; when it is omitted, a copy of preKlienci is used instead.
    /// </summary>
    public string GenerujDlaBiura(List<PreDokument> preDokumenty, List<PreKontrahent> preKlienci, List<PreKontrahent> preKlienciSlownik = null)
    {
        //KFS jesli minusowe
        DateTime dataMin = preDokumenty.Min(pd => pd.Data).Value;
        DateTime dataMax = preDokumenty.Max(pd => pd.Data).Value;

        if (preKlienciSlownik == null)
        {
            preKlienciSlownik = preKlienci.ToList();
        }

        string e = GenerujINFO(dataMin, dataMax);
        for (int i = 0; i < preDokumenty.Count; i++)
        {
            // Both lists are indexed with the same i. liczbaPozycji is always 1 here, which
            // matches the single content row that Generuj_Czesc1 writes.
            e += Generuj_Czesc1(preDokumenty[i], preKlienci[i], i, 1) + System.Environment.NewLine ?? "";
        }

        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"KONTRAHENCI\"" + System.Environment.NewLine + System.Environment.NewLine +
       "[ZAWARTOSC]" + System.Environment.NewLine;

        // Each contractor row is appended directly under the KONTRAHENCI header written just
        // above.
        foreach (PreKontrahent preKlient in preKlienciSlownik)
        {
            e += Generuj_Czesc2(preKlient);
        }

        // The following section headers are written with empty content.
        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"GRUPYKONTRAHENTOW\"" + System.Environment.NewLine +
       System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;

        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"CECHYKONTRAHENTOW\"" + System.Environment.NewLine +
       System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;

        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"DODATKOWEKONTRAHENTOW\"" + System.Environment.NewLine +
       System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;

        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"IDENTYFIKATORYPLATNOSCI\"" + System.Environment.NewLine +
       System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;

        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"DATYZAKONCZENIA\"" + System.Environment.NewLine +
       System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;

        // Writes one DATYZAKONCZENIA row per document: a quoted "type number" key and the delivery
        // end date. The FS/KFS rule is the same as in Generuj_Czesc1, so the key matches the
        // document header. DataZakonczeniaDostawy must not be null.
        foreach (PreDokument pd in preDokumenty)
        {
            string typDoc = "FS";
            if (pd.BruttoRazem < 0)
            {
                typDoc = "KFS";
            }
            e += "\"" + typDoc + " " + pd.NumerDokumentu + "\"," + pd.DataZakonczeniaDostawy.Value.ToString("yyyyMMdd") + "000000" + System.Environment.NewLine ?? "";
        }

        e +=
       System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine +
       "\"NUMERYIDENTYFIKACYJNENABYWCOW\"" + System.Environment.NewLine +
       System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;
        return e;
    }

    /// <summary>
    /// Writes both dates as yyyyMMdd with 000000 appended as a zero time of day.
    /// </summary>
    private string GenerujINFO(DateTime dataOd, DateTime dataDo)
    {
        return
        "[INFO]" + System.Environment.NewLine +

        "\"1.05.4\",0,1250,\"Zenrilor Generator EPP\",\"Zenrilor Generator EPP\",\"dla Rewizora\",\"dla Rewizora\",,," + //Generator
        ",\"1111111111\",\"MAG\",\"Główny\",\"Magazyn główny\",,1," + // Dane firmy
        dataOd.ToString("yyyyMMdd") + "000000," + dataDo.ToString("yyyyMMdd") + "000000,\"Szef\",20151125120513,\"Polska\",\"PL\",,0" + // Dane Optim oraz data utworzenia
        System.Environment.NewLine;
    }

    /// <summary>
    /// Builds the comma-separated header row and the single content row for one document. Columns
    /// are identified by position, so empty strings hold the places of unused fields.
    /// </summary>
    private string Generuj_Czesc1(PreDokument preDok, PreKontrahent preKlient, int indeks, int liczbaPozycji)
    {
        string typDoc = "FS";
        // A negative gross total marks the document as a correction (KFS); any other total gives
        // FS.
        if (preDok.BruttoRazem < 0)
        {
            typDoc = "KFS";
        }

        string generadtor_czesc1 =
        System.Environment.NewLine + "[NAGLOWEK]" + System.Environment.NewLine;
        // indeks is zero-based, so the first document gets ordinal 1.
        generadtor_czesc1 +=
        string.Join(",", new string[] { "\"" + typDoc + "\"",     "1", "0", (indeks + 1).ToString(), "", "", "\"" + preDok.NumerDokumentu + "\"" }) + ",";
        // Only corrections fill in the corrected number and date, and DataKorygowanego must then
        // be non-null. Other documents get four empty fields so the column count stays the same.
        if (typDoc == "KFS")
        {
            generadtor_czesc1 +=
                 string.Join(",", new string[]{ "\"" + preDok.NumerDokumentuKorygowanego + "\"",
                            preDok.DataKorygowanego.Value.ToString("yyyyMMdd") + "000000", "", "" });
        }
        else
        {
            generadtor_czesc1 +=
                 string.Join(",", new string[]{ "", "", "", "" });
        }
        generadtor_czesc1 +=
                 string.Join(",", new string[]{ "",
                    "\"" + preKlient.Symbol + "\"", "\"" + preKlient.Nazwa + "\"", "\"" + preKlient.Nazwa  + "\"",
                    "\"" + preKlient.Miejscowosc + "\"", "\"" + preKlient.KodPocztowy + "\"", "\"" + preKlient.Ulica + "\"", "\"" + preKlient.NIP + "\"" });
        generadtor_czesc1 +=
        ",\"Sprzedaż\",\"Sprzedaż dla klienta\"," +
        ",";
        generadtor_czesc1 +=
            preDok.Data.Value.ToString("yyyyMMdd") + "000000," + preDok.Data.Value.ToString("yyyyMMdd") + "000000,,1," +
            liczbaPozycji.ToString() +
            ",\"Detaliczna\",";

        // For a correction with negative net, the net, VAT and gross are written negated, so
        // -123.45 becomes 123.45. Replace swaps a culture's decimal comma for a dot, so "123,45"
        // is written as "123.45".
        if (typDoc == "KFS" && preDok.NettoRazem < 0)
        {
            generadtor_czesc1 += (((-1) * preDok.NettoRazem).ToString().Replace(",", ".")) + "," +
                                  (((-1) * preDok.VatRazem).ToString().Replace(",", ".")) + "," +
                                  (((-1) * preDok.BruttoRazem).ToString().Replace(",", "."));

            generadtor_czesc1 += ",0.0000,,0.0000,,";
            // The due date is the document date plus PlatnoscTermin days. The gross figure is
            // repeated as the amount to pay.
            generadtor_czesc1 += preDok.Data.Value.AddDays(preDok.PlatnoscTermin).ToString("yyyyMMdd") + "000000,0.0000," + (((-1) * preDok.BruttoRazem).ToString().Replace(",", "."));
            generadtor_czesc1 += ",0,0,1,0,\";Szef\",,,0.0000,0.0000,\"PLN\",1.0000,,,,,0,0,0,";
        }
        else
        {
            generadtor_czesc1 += preDok.NettoRazem.ToString().Replace(",", ".") + "," +
                                 preDok.VatRazem.ToString().Replace(",", ".") + "," +
                                 preDok.BruttoRazem.ToString().Replace(",", ".");

            generadtor_czesc1 += ",0.0000,,0.0000,,";
            generadtor_czesc1 += preDok.Data.Value.AddDays(preDok.PlatnoscTermin).ToString("yyyyMMdd") + "000000,0.0000," + preDok.BruttoRazem.ToString().Replace(",", ".");
            generadtor_czesc1 += ",0,0,1,0,\";Szef\",,,0.0000,0.0000,\"PLN\",1.0000,,,,,0,0,0,";
        }

        // Only a payment form equal to "karta", ignoring case, writes a named payment with the
        // gross amount. Any other form gets an empty name and a zero amount. PlatnoscForma must
        // not be null.
        if (preDok.PlatnoscForma.ToLower() == "karta")
        {
            // Here the sign is tested on BruttoRazem, whereas the amount blocks above and below
            // test NettoRazem.
            if (typDoc == "KFS" && preDok.BruttoRazem < 0)
            {
                generadtor_czesc1 += "\"tpay\"," + (((-1) * preDok.BruttoRazem).ToString().Replace(",", "."));
            }
            else
            {
                generadtor_czesc1 += "\"tpay\"," + preDok.BruttoRazem.ToString().Replace(",", ".");
            }
        }
        else
        {
            generadtor_czesc1 += ",0.0000";
        }

        // These closing header fields are written the same way for every document.
        generadtor_czesc1 += ",,0.0000,\"Polska\",\"PL\",0";

        generadtor_czesc1 +=
        System.Environment.NewLine + System.Environment.NewLine + "[ZAWARTOSC]" + System.Environment.NewLine;

        // Starts the content row. The VAT rate is written as quoted text and again with .0000
        // appended, so a rate of 23 gives "23",23.0000.
        generadtor_czesc1 += "\"" + preDok.StawkaVAT + "\"," + preDok.StawkaVAT + ".0000,";

        // Net, VAT and gross are written twice, with the same negation rule as in the header,
        // followed by ten zero amounts.
        if (typDoc == "KFS" && preDok.NettoRazem < 0)
        {
            generadtor_czesc1 += (((-1) * preDok.NettoRazem).ToString().Replace(",", ".")) + "," +
                      (((-1) * preDok.VatRazem).ToString().Replace(",", ".")) + "," +
                      (((-1) * preDok.BruttoRazem).ToString().Replace(",", ".")) + "," +
                      (((-1) * preDok.NettoRazem).ToString().Replace(",", ".")) + "," +
                      (((-1) * preDok.VatRazem).ToString().Replace(",", ".")) + "," +
                      (((-1) * preDok.BruttoRazem).ToString().Replace(",", ".")) + "," +
                      "0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000";
        }
        else
        {
            generadtor_czesc1 += preDok.NettoRazem.ToString().Replace(",", ".") + "," +
                      preDok.VatRazem.ToString().Replace(",", ".") + "," +
                      preDok.BruttoRazem.ToString().Replace(",", ".") + "," +
                      preDok.NettoRazem.ToString().Replace(",", ".") + "," +
                      preDok.VatRazem.ToString().Replace(",", ".") + "," +
                      preDok.BruttoRazem.ToString().Replace(",", ".") + "," +
                      "0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000,0.0000";
        }


        return generadtor_czesc1;
    }

    /// <summary>
    /// Writes one KONTRAHENCI row. The contractor fields are in the same order as in the
    /// Generuj_Czesc1 header, with the name given twice, and a run of empty fields comes before the
    /// country fields.
    /// </summary>
    private string Generuj_Czesc2(PreKontrahent preKlient)
    {
        return string.Join(",", new string[] { "0", "\"" + preKlient.Symbol + "\"", "\"" + preKlient.Nazwa + "\"", "\"" + preKlient.Nazwa + "\"",
                                   "\"" + preKlient.Miejscowosc + "\"", "\"" + preKlient.KodPocztowy + "\"", "\"" + preKlient.Ulica + "\"", "\"" + preKlient.NIP + "\"",
                                   "",      "",      "",      "",      "",      "",      "",      "",      "",      "",      "",      "",      "",
                                   "",      "",      "",      "",      "",      "",      "",      "", 
                                   "\"Polska\"", "\"PL\"", "0" }) + System.Environment.NewLine ?? "";
    }

}
