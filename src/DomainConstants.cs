/*
 * Holds static endpoint settings for the game: a support contact constant, two mutable URL fields,
 * and two dictionaries keyed by base URL with a boolean flag per entry, one for API hosts and one
 * for file hosts.
 */
using System.Collections.Generic;
using UnityEngine;

public class DomainConstants : MonoBehaviour
{

    public const string SupportEmail = "support@game-company.example";

    public static string M_URL = string.Empty;
    public static string F_URL = string.Empty;

    /// <summary>
    /// Every entry here starts with its flag set to true.
    /// </summary>
    public static Dictionary<string, bool> ApiDomains = new Dictionary<string, bool>()
    {
        {"https://service-one.example",true},
        {"https://service-two.example",true},

    };

    public static Dictionary<string, bool> FtpDomains = new Dictionary<string, bool>()
    {
        {"https://cdn.service-one.example" ,true},
        {"https://cdn.service-two.example" ,true},
    };

}
