// Stand-in for the Google Play Games plug-in's real-time multiplayer (GooglePlayGames.BasicApi.Multiplayer):
// there is no one to play against here, so a quick match tells its listener at once that no room
// connected (OnRoomConnected(false)) and the game's own bot match takes over. Leaving and sending are
// printed.
using System;
using System.Collections.Generic;

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    // No participant is ever made here: rooms never connect.
    public class Participant
    {
        public enum ParticipantStatus
        {
        }

        public ParticipantStatus Status { get; private set; }
        public bool IsAutomatch { get; private set; }
        public bool IsConnectedToRoom { get; private set; }
        public string DisplayName { get; private set; }
        public string ParticipantId { get; private set; }
    }

    // Only the call made here: a room never connects, so nothing else reaches the listener.
    public interface RealTimeMultiplayerListener
    {
        void OnRoomConnected(bool success);
    }

    public interface IRealTimeMultiplayerClient
    {
        void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener);
        List<Participant> GetConnectedParticipants();
        void LeaveRoom();
        void SendMessage(bool reliable, string participantId, byte[] data);
    }

    internal class LocalRealTimeClient : IRealTimeMultiplayerClient
    {
        public void CreateQuickGame(uint minOpponents, uint maxOpponents, uint variant, RealTimeMultiplayerListener listener)
        {
            Console.WriteLine("[PlayGames] CreateQuickGame: no opponent found");
            listener.OnRoomConnected(false);
        }

        public List<Participant> GetConnectedParticipants()
        {
            return new List<Participant>();
        }

        public void LeaveRoom()
        {
            Console.WriteLine("[PlayGames] LeaveRoom");
        }

        public void SendMessage(bool reliable, string participantId, byte[] data)
        {
            Console.WriteLine("[PlayGames] SendMessage " + data.Length + " bytes to " + participantId);
        }
    }
}
