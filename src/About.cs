/*
 * Builds the credits text shown to the player: a title line with the bundle version, a
 * caller-supplied line, then a fixed block of ownership and asset-licensing lines in French or
 * English.
 */
using UnityEngine;

public class About {

    /// <summary>
    /// Returns one newline-separated string. sAdditionalInfo is inserted as given on its own line,
    /// so an empty or null value just yields an empty line, since C# string concatenation treats
    /// null as empty.
    /// </summary>
    public string GetCredits(string sAdditionalInfo) {
        string str = "VR Racing"; // game name
        str += " - Version " + CurrentBundleVersion.version + "\n";
        str += sAdditionalInfo + "\n";

        // The test compares the language enum's name as text, so only a system language of exactly
        // French picks the French block. Every other language, including an unknown one, falls
        // through to the English block.
        if (Application.systemLanguage.ToString() == "French") { // gotta take care of french peeps ;-)
            str += "VR Racing est un jeu réalisé par Syribex Games\n";
            str += "Le nom et le logo Syribex sont deposés à l'INPI\n";
            str += "(Institut National de la propriete industrielle), Paris, France.\n";
            str += "No:3669469, classe: 9, 35, 38, 41, 42, Jean DUPONT\n";
            str += "Tous droits réservés: http://www.syribex.example\n";
            str += "Aucun objet 3D n'a été blessé pendant le développement du jeu.\n";
            str += "Ce jeu a été réalisé sur la base du moteur de jeu Unity3D et assets.\n";
            str += "Tous les visuels et les sons de ce jeu sont soit:\n";
            str += "\t- produits par syribex\n";
            str += "\t- gratuits et sans royalties\n";
            str += "\t- issus de l'Unity Asset store et utilisés sous licence\n";
        } else { // english
            str += "VR Racing is a game designed by Syribex Games\n";
            str += "Syribex name and logo are deposed at the INPI\n";
            str += "(Institut National de la propriete industrielle), Paris, France.\n";
            str += "No:3669469, class: 9, 35, 38, 41, 42, Jean DUPONT\n";
            str += "All right reserved http://www.syribex.example\n";
            str += "No 3D objects were harmed during the game development.\n";
            str += "This game was designed using Unity3D game engine & assets.\n";
            str += "All visual & sfx used in that game are either:\n";
            str += "\t- syribex gfx or sounds\n";
            str += "\t- royalty free gfx or sound\n";
            str += "\t- Unity asset store gfx or sound used under licence\n";
        }

       return str;
    }
}
