/*
 * Lists the supported UI language codes and the text style categories.
 */
using UnityEngine;


public enum Languages
{
    EN, RU, UR, AR, ZH, DE, DA, ES, FI, FR, ID, HE, HI, IT, JA, KO, MS, NL, FL, PL, PT, RO, SV, TH, TR, UK, VI
}

public enum TextStyleType
{
    TitleBig,
    TitleContent,
    Text,
    Button,
    BigContent,
    BigButton
}
