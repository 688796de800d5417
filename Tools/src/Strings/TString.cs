/*
 * Builds plain-text decorations for console or log output: fixed-width splitter lines, centered
 * text and banners made of splitter lines around a text, plus small helpers for accent stripping,
 * yes/no parsing and OK/KO text. Splitter and CenterText are the building blocks. The Header
 * overloads join them, and MainTitle, Title1 and Title2 call Header with preset characters, line
 * counts and the DEFAULT_LINE_SIZE width. The nested Messages struct joins messages with LINE_FEED
 * and formats load messages from resource strings. HEADERS holds indentation prefixes for log
 * lines, and TXml.Messages uses HEADERS.Error. Every member is static, so no state is shared
 * between calls.
 */
using System;

namespace Tools.Strings
{
   // ##########################################################################################################
   public struct TString
   {
      #region constant
      // ################################################################
      public const string LINE_FEED = "\n";
      // ################################################################
      public const int DEFAULT_LINE_SIZE = 80;
      /// <summary>
      /// Fill character that the parameterless Splitter draws; the title helpers pass their own
      /// characters instead.
      /// </summary>
      public const char DEFAULT_SPLITTER_CHARACTER = '-';
      public const char DEFAULT_HEADER_CHARACTER = '#';
      public const int DEFAULT_HEADER_LINE_NUMBER = 1;
      /// <summary>
      /// Fill used by the CenterText overloads that take no character, so by default the text is
      /// padded with spaces on both sides.
      /// </summary>
      public const char DEFAULT_CENTER_CHARACTER = ' ';
      // ################################################################
      #endregion

      // ################################################################
      public static string RomanizeString(string inputString)
      {
         // Maps each listed accented Latin letter, upper and lower case, to its plain letter, one
         // character for one, so the result always has the same length as the input; for example
         // "Éléonore" gives "Eleonore". Letters not in the list pass through unchanged, µ becomes
         // u, and a null input throws because Replace is called on it.
         return inputString
                .Replace('á', 'a')
                .Replace('à', 'a')
                .Replace('â', 'a')
                .Replace('ä', 'a')
                .Replace('ã', 'a')
                .Replace('å', 'a')
                .Replace('Á', 'A')
                .Replace('À', 'A')
                .Replace('Â', 'A')
                .Replace('Ä', 'A')
                .Replace('Ã', 'A')
                .Replace('Å', 'A')
                .Replace('é', 'e')
                .Replace('è', 'e')
                .Replace('ê', 'e')
                .Replace('ë', 'e')
                .Replace('É', 'E')
                .Replace('È', 'E')
                .Replace('Ê', 'E')
                .Replace('Ë', 'E')
                .Replace('í', 'i')
                .Replace('ì', 'i')
                .Replace('î', 'i')
                .Replace('ï', 'i')
                .Replace('Í', 'I')
                .Replace('Ì', 'I')
                .Replace('Î', 'I')
                .Replace('Ï', 'I')
                .Replace('ó', 'o')
                .Replace('ò', 'o')
                .Replace('ô', 'o')
                .Replace('ö', 'o')
                .Replace('õ', 'o')
                .Replace('Ó', 'O')
                .Replace('Ò', 'O')
                .Replace('Ô', 'O')
                .Replace('Ö', 'O')
                .Replace('Õ', 'O')
                .Replace('ú', 'u')
                .Replace('ù', 'u')
                .Replace('û', 'u')
                .Replace('ü', 'u')
                .Replace('µ', 'u')
                .Replace('Ú', 'U')
                .Replace('Ù', 'U')
                .Replace('Û', 'U')
                .Replace('Ü', 'U')
                .Replace('ý', 'y')
                .Replace('ŷ', 'y')
                .Replace('ÿ', 'y')
                .Replace('Ý', 'Y')
                .Replace('Ŷ', 'Y')
                .Replace('Ÿ', 'Y')
                .Replace('ç', 'c')
                .Replace('Ç', 'C')
                .Replace('ñ', 'n')
                .Replace('Ñ', 'N');
      }
      // ################################################################
      public static string CenterText(string text)
      {
         // Each short overload fills in DEFAULT_CENTER_CHARACTER or DEFAULT_LINE_SIZE and defers
         // to the three-argument overload for the layout.
         return CenterText(text, DEFAULT_CENTER_CHARACTER, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string CenterText(string text, char character)
      {
         return CenterText(text, character, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string CenterText(string text, int totalNbChar)
      {
         return CenterText(text, DEFAULT_CENTER_CHARACTER, totalNbChar);
      }
      // ################################################################
      public static string CenterText(string text, char character, int totalNbChar)
      {
         // When the text plus its two surrounding spaces does not fit in totalNbChar - 1, it is
         // returned as is, without padding.
         if (text.Length + 3 > totalNbChar)
         {   // number of character is too low ... no splitter possible ... Return.
            // Over-long text is returned whole, not cut, so this line can be wider than
            // totalNbChar.
            return text;
         }
         else
         {
            // Fill per side, rounded down: a centered result is always totalNbChar - 1 wide, made
            // of the text, one space on each side and the fill. For "abc" and width 80, nbChar is
            // (80 - 3 - 3) / 2 = 37, and 37 + 1 + 3 + 1 + 37 = 79. When text.Length + 3 equals
            // totalNbChar the fill is empty and the result is the text between two spaces.
            int nbChar = (totalNbChar - text.Length - 3) / 2;
            string blank = string.Empty.PadRight(nbChar, character);
            // The test holds when the text length and totalNbChar have different parity. Otherwise
            // the fill is one short, and an extra fill character goes on the left. For "ab" and
            // width 80, nbChar is 37 and 2*37 + 2 + 2 = 78 is not 79, so the result is 38 fill
            // characters, a space, "ab", a space and 37 fill characters.
            if (2 * nbChar + text.Length + 2 == totalNbChar - 1)
            {
               return blank + " " + text + " " + blank;
            }
            else
            {
               return blank + character + " " + text + " " + blank;
            }
         }
      }
      // ################################################################
      public static string Splitter()
      {
         return Splitter(DEFAULT_SPLITTER_CHARACTER, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string Splitter(char character)
      {
         return Splitter(character, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string Splitter(char character, int totalNbChar)
      {
         // Built by repeated concatenation. A zero or negative totalNbChar gives an empty string,
         // and no line break is added, so consecutive splitters run together on one line.
         string header = string.Empty;

         if (totalNbChar > 0)
         {
            for (int i = 0; i < totalNbChar; i++)
               header += character;
         }
         return header;
      }

      // ################################################################
      public static string MainTitle(string text)
      {
         // Centers the text with spaces in 79 characters and puts two 80-wide '#' splitters before
         // and after it, with no line breaks: 160 + 79 + 160 = 399 characters when the text fits.
         return Header(text, '#', ' ', 2, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string Title1(string text)
      {
         // Pads the text with one space per side without centering it; one 80-wide '*' line sits
         // before and after it.
         return Header(" " + text + " ", '*', 1, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string Title2(string text)
      {
         // Same layout as Title1, with three spaces per side and '_' lines.
         return Header("   " + text + "   ", '_', 1, DEFAULT_LINE_SIZE);
      }
      // ################################################################
      public static string Header(string text, char headerCharacter, int nbLine, int totalNbChar)
      {
         // Lays out nbLine splitters, the text as given, then nbLine splitters, all concatenated
         // without separators; nbLine of zero or less returns the text alone.
         string outtext = string.Empty;

         // prepend line
         if (nbLine > 0)
         {
            for (int i = nbLine; i > 0; i--)
               outtext += Splitter(headerCharacter, totalNbChar);
         }

         // add text
         outtext += text;

         // append line
         if (nbLine > 0)
         {
            for (int i = nbLine; i > 0; i--)
               outtext += Splitter(headerCharacter, totalNbChar);
         }

         return outtext;
      }
      // ################################################################
      public static string Header(string text, char headerCharacter, char centerTextCharacter, int nbLine, int totalNbChar)
      {
         // Same order as the four-argument Header, but the text goes through CenterText with the
         // same width, so a text that fits spans totalNbChar - 1 characters between the splitter
         // runs.
         string outtext = string.Empty;

         // prepend line
         if (nbLine > 0)
         {
            for (int i = nbLine; i > 0; i--)
               outtext += Splitter(headerCharacter, totalNbChar);
         }

         // add text
         outtext += CenterText(text, centerTextCharacter, totalNbChar);

         // append line
         if (nbLine > 0)
         {
            for (int i = nbLine; i > 0; i--)
               outtext += Splitter(headerCharacter, totalNbChar);
         }

         return outtext;
      }
      // ################################################################
      public static bool? GetStringYesNoToBoolean(string value)
      {
         // Compares the lower-cased value against "yes" and "no", so "YES" gives true and "No"
         // gives false. Null, text with surrounding spaces such as " yes", and any other text give
         // null.
         if (null == value)
            return null;
         else if ("yes" == value.ToLower())
            return true;
         else if ("no" == value.ToLower())
            return false;
         else
            return null;
      }
      // ################################################################
      public static string BoolToTextOkKo(bool value)
      {
         if (value)
            return "OK";
         else
            return "KO";
      }

      #region classes
      // ##########################################################################################################
      public struct Messages
      {
         // ################################################################
         public static string AddLineFeed(string originalMessage, string messageToAdd)
         {
            // A null argument does not count as empty here: it reaches the concatenation below as
            // an empty string, so AddLineFeed(null, "b") gives a line feed followed by "b".
            if (string.Empty == originalMessage)
            {
               return messageToAdd;
            }

            if (string.Empty == messageToAdd)
            {
               return originalMessage;
            }

            return originalMessage + LINE_FEED + messageToAdd;
         }
         // ################################################################
         public static string RemoveLineFeed(string message)
         {
            // Only the "\n" of LINE_FEED is replaced, each by one space, so "a\nb" becomes "a b";
            // a carriage return before it stays in the text.
            return message.Replace(LINE_FEED, " ");
         }

         // ##########################################################################################################
         public struct Information
         {
            /// <summary>
            /// Each load message formats its resource text with the given name as the only
            /// argument; the Files variants use the file-specific resources.
            /// </summary>
            public static string LoadStart(string loadingName)
            {
               return string.Format(Properties.Resources.INF_loadStart, loadingName);
            }
            public static string LoadEnd(string loadingName)
            {
               return string.Format(Properties.Resources.INF_loadEnd, loadingName);
            }
            public static string Load(string loadingName)
            {
               return string.Format(Properties.Resources.INF_load, loadingName);
            }
         }

         // ##########################################################################################################
         public struct Files
         {
            public static string LoadStart(string loadingFileName)
            {
               return string.Format(Properties.Resources.INF_loadFileStart, loadingFileName);
            }
            public static string LoadEnd(string loadingFileName)
            {
               return string.Format(Properties.Resources.INF_loadFileEnd, loadingFileName);
            }
            public static string Load(string loadingFileName)
            {
               return string.Format(Properties.Resources.INF_loadFile, loadingFileName);
            }
         }
      }

      // #######################################################################################################
      public struct HEADERS
      {
         /// <summary>
         /// Prefixes for indented log output. Error is the text the TXml message
         /// builders write before an action line.
         /// </summary>
         public const string Error = "    ==> ";
         /// <summary>
         /// Warning is as wide as Error, so both line up in the same column.
         /// </summary>
         public const string Warning = "    =-> ";
         /// <summary>
         /// Level1 to Level5 start deeper at each level, from 4 spaces before the marker up to 20,
         /// for nested list output.
         /// </summary>
         public const string Level1 = "    --> ";
         public const string Level2 = "          + ";
         public const string Level3 = "              o ";
         public const string Level4 = "                  * ";
         public const string Level5 = "                    - ";
      }
      #endregion
   }
}
