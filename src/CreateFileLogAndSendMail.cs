/*
 * Mails the stored wave power and wave time logs through EmailSender, then deletes both
 * PlayerPrefs keys so the next report starts from empty strings.
 */
using UnityEngine;

public class CreateFileLogAndSendMail : MonoBehaviour
{
    private string path = "D:\\Work\\Projects\\1943_Pilot_Ace_Sam\\WaveInfo.txt";
    public void CreateFileAndSend()
    {
        EmailSender.SendEmail("Test Wave Info", "-------------POWER-----------" + "\n\n" 
            + PlayerPrefs.GetString("WavePower") + "\n\n" + 
            "-------------TIME-----------" + "\n\n" + PlayerPrefs.GetString("WaveTime"));
        PlayerPrefs.DeleteKey("WavePower");
        PlayerPrefs.DeleteKey("WaveTime");
    }
}
