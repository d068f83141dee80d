using System;
using System.Text.RegularExpressions;
using UnityEngine;

public static class OSHelper
{
    private const string MAIL_SUBJECT = "Dancing Balls - Feedback";

    /// <summary>
    /// One address as a whole: a local part, "@", and a domain with a dot and a suffix of two
    /// letters or more, e.g. "name.surname+tag@mail.example.com".
    /// </summary>
    public static readonly Regex MailValidator =
        new Regex(@"^[A-Za-z0-9._%+-]+@[A-Za-z0-9-]+(\.[A-Za-z0-9-]+)*\.[A-Za-z]{2,}$");

    /// <summary>
    /// Opens the player's mail app on a message to the support address. The sender's address and
    /// the text go into the body, since a mailto link cannot set the sender.
    /// </summary>
    public static void Mail(string address, string content)
    {
        string subject = Uri.EscapeDataString(MAIL_SUBJECT);
        string body = Uri.EscapeDataString("From: " + address + "\n\n" + content);

        Application.OpenURL("mailto:" + Constants.MailSupport + "?subject=" + subject + "&body=" + body);
    }

    public static void OpenDeveloperApp()
    {
        Application.OpenURL(Constants.MoreGame_Android);
    }
}
