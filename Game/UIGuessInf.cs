/*
 * Six-method contract covering shop opening, the local user id, server guess results per config
 * id, reward and email.
 */
using UnityEngine;

public interface UIGuessInf
{
    void OpenShop(int itemId);
    string GetUserIdFromLocal();
    bool GetGuessResultFromServer(int guessConfigId);
    void ConnectServerToGetGuessResult(string userid, int guessConfigId);
    void DoGetBigReward();
    void SendEmailToPlayer();
}
