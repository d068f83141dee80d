// Stand-in for the music note, free gift and free spin part of the "Home" scene file.
using UnityEngine;

public static class HomeRewardsFile
{
    public static void Build(GameObject canvas)
    {
        var note = Make.Obj("Music Note", canvas).AddComponent<NoteObject>();
        note.noteTxt = Make.Text("Music Note Text", note.gameObject);
        note.cooldownTxt = Make.Text("Music Note Cooldown", note.gameObject);

        var gift = Make.Obj("Free Gift", canvas).AddComponent<FreeGift>();
        Make.Button("Free Gift Button", gift.gameObject, gift, nameof(FreeGift.OnTake));
        gift.statusTxt = Make.Text("Free Gift Text", gift.gameObject);

        var spin = Make.Obj("Free Spin", canvas).AddComponent<FreeSpin>();
        Make.Button("Free Spin Button", spin.gameObject, spin, nameof(FreeSpin.OnSpin));
        spin.statusTxt = Make.Text("Free Spin Text", spin.gameObject);
    }
}
