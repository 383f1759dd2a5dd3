/*
 * Maps the currently running game to its reel rule. The single instance is created eagerly in a
 * static readonly field and reached through Instance. GetRule reads GameState.CurrentGame.Game and
 * builds a fresh SlotRule on every call, so callers never share a rule object. Games that have no
 * scatter handling get an empty scatter list and zero limits. Any game id not listed yields null.
 */
using System.Collections.Generic;
using DalveRa;

namespace Data
{
    public class SlotsRule
    {
		private static Dictionary<string, int> acn;
		
        private SlotsRule()
        {
        }

        private static readonly SlotsRule instance = new SlotsRule();

        public static SlotsRule Instance
        {
            get {
				return instance;
			}
        }

        public SlotRule GetRule()
        {
            SlotRule res = null;
            // String switch cases compare exactly and case-sensitively, so "BookOfRa" would match
            // no case.
            switch (GameState.CurrentGame.Game)
            {
                case "bookofra":
                    res = new SlotRule(new List<int>() { 10 }, 2, 4, 0, true);
                    break;
                // This is the only game whose rule passes false for the supergame flag.
                case "luckylady":
                    res = new SlotRule(new List<int>() { 13 }, 2, 4, 0, false);
                    break;
                case "dolphins":
                    res = new SlotRule(new List<int>() { 13 }, 2, 4, 0, true);
                    break;
                case "bananas":
                    res = new SlotRule(new List<int>() { 13 }, 2, 4, 0, true);
                    break;
                case "columbus":
                    // This is the only game with several scatter ids (10, 11 and 12), and one of
                    // only two games with a nonzero additional reel.
                    res = new SlotRule(new List<int>() { 10, 11, 12 }, 1, 2, 1, true);
                    break;
                case "oliversbar":
                    // This is the empty scatter list with zero limits, shared by oliversbar,
                    // moneygame, justjewelsdeluxe and sizzlinghotdeluxe.
                    res = new SlotRule(new List<int>() { }, 0, 0, 0, true);
                    break;
                case "moneygame":
                    res = new SlotRule(new List<int>() { }, 0, 0, 0, true);
                    break;
                case "queenof":
                    res = new SlotRule(new List<int>() { 11 }, 2, 4, 0, true);
                    break;
                case "justjewelsdeluxe":
                    res = new SlotRule(new List<int>() { }, 0, 0, 0, true);
                    break;
                case "sizzlinghotdeluxe":
                    res = new SlotRule(new List<int>() { }, 0, 0, 0, true);
                    break;
                case "sharky":
                    res = new SlotRule(new List<int>() { 10 }, 1, 5, 3, true);
                    break;
                case "secretelixir":
                    res = new SlotRule(new List<int>() { 12 }, 2, 3, 0, true);
                    break;
                case "cleopatra":
                    // This is the only rule that sets a super-speed sound; every other rule leaves
                    // it null.
                    res = new SlotRule(new List<int>() { 13 }, 2, 5, 0, true, _isNovomatic: true, _superSpeedSound: "custom:superspeed");
                    break;
            }

            // The result is null when no case matched, so callers must check it before use.
            return res;
        }
    }
}
