using System;
using System.IO;
using logger;
using System.Collections.Generic;
using System.Text;

namespace NetworkLayer.Utilitaires
{
  /// <summary>
  /// Permet la lecture linéaire d'un fichier, avec possibilité de repositionnement du fichier
  /// dans son état initial.
  /// </summary>
  public class AStreamReader
    {
    private bool _EndOfFile = false;

    public bool EndOfStream
      {
      get
        {
        return _EndOfFile;
        }
      }

    private byte[] _Buffer = new byte[256];
    private int _PositionInBuffer = 0;
    private int _BufferValidLen = 0;
    private bool _IgnoreNextLF = false;
    private Decoder _StringDecoder = null;

    public AStreamReader(String Path)
      : this(new FileStream(Path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
      {
      }

    bool _Inited = false;
    Stream _BaseStream = null;

    public AStreamReader(Stream BaseStream) 
      {
      // A single stateful decoder is shared by all reads. Forward reads leave it open, so a UTF-8
      // character split across buffers is finished on the next call.
      _StringDecoder = Encoding.UTF8.GetDecoder();
      _BaseStream = BaseStream;

      // Both restarting and reading backwards reposition the stream, so seeking is required.
      if (!_BaseStream.CanSeek)
        throw new ArgumentException("AStreamReader nécessite un flux qui supporte le positionnage...");
      }

    bool _LectureNormale = true;

    /// <summary>
    /// Inverse le sens de la lecture (gère les repositionnements du flux)
    /// </summary>
    public void Revert()
      {
      _LectureNormale = !_LectureNormale;

      // Déclenche une réinterprétation sur le flux courant
      _BufferValidLen = 0;
      _IgnoreNextLF = false;
      }

    /// <summary>
    /// Réinitialise la position dans le fichier selon le sens de lecture
    /// </summary>
    public void Restart()
      {
      if (_LectureNormale)
        _BaseStream.Seek(0, SeekOrigin.Begin);
      else
        _BaseStream.Seek(0, SeekOrigin.End);

      _Inited = true;
      _EndOfFile = false;

      // Reading backwards begins by loading the final block when the file ends with a line break;
      // that call consumes the empty final line.
      if (!_LectureNormale && _BaseStream.Length > 0)
        {
        _BaseStream.Seek(-1, SeekOrigin.End);
        int LastByte = _BaseStream.ReadByte();

        if (LastByte == 10 || LastByte == 13)
          ReadBackward(); // Pré-remplissage du buffer
        }
      }

    /// <summary>
    /// Renvoi la ligne suivante dans le sens demandé
    /// </summary>
    /// <returns></returns>
    public string ReadLine()
      {
      // The first ReadLine does an implicit Restart, so reading starts at the beginning or the end
      // depending on the current direction.
      if (!_Inited)
        Restart();

      if (_LectureNormale)
        return ReadForward();
      else
        return ReadBackward();
      }

    /// <summary>
    /// Retourne la ligne suivante, en fonction de la position courante (Télécharge un bloc
    /// si nécessaire)
    /// </summary>
    /// <returns></returns>
    private string ReadBackward()
      {
      List<byte> MySerialization = new List<byte>();

      while (true)
        {
        int LastTextPosition = _PositionInBuffer;

        bool TextNotFound = false;

        /* En arrière, on recherche le début du texte */
        while (!TextNotFound && _PositionInBuffer >= 0 && _BufferValidLen > 0)
          {
          // Scans from the current position back to the previous CR or LF; bytes after it are
          // prepended to the line, since the line may span several blocks.
          if (_Buffer[_PositionInBuffer] == 10 || _Buffer[_PositionInBuffer] == 13)
            {
            TextNotFound = true;
            break;
            }

          _PositionInBuffer--;
          }

        // La position courante pointe sur un LF ou CR, le texte démarre à l'offset
        // suivant
        int Offset = _PositionInBuffer + 1;

        // Reconstruction du texte à insérer
        int Len = LastTextPosition - Offset + 1;

        // Il peut avoir plusieurs enregistrement vides consécutifs
        if (Len > 0)
          {
          byte[] buff = new byte[Len];
          Array.Copy(_Buffer, Offset, buff, 0, Len);

          // Mémorisation de la ligne
          MySerialization.InsertRange(0, buff);
          }

        // Texte trouvé ?
        if (TextNotFound)
          {
          _PositionInBuffer--;

          if (_PositionInBuffer >= 0)
            {
            // une nouvelle fin de ligne a été détectée
            if (_Buffer[_PositionInBuffer] == 13)
              _PositionInBuffer--;
            }
          else // Le cas d'un fichier en format CR LF, à la fin du buffer on a un CR. Il faudra
          // droper le premier LF en début du buffer suivant
            {
            _IgnoreNextLF = true;
            }

          // Render la ligne
          if (MySerialization.Count > 0)
            {
            char[] ret = new char[MySerialization.Count];

            int nbc = _StringDecoder.GetChars(MySerialization.ToArray(), 0, MySerialization.Count, ret, 0, true);

            return new string(ret, 0, nbc);
            }

          return "";
          }

        // Fin d'analyse du fichier
        if (_EndOfFile)
          {
          char[] ret = new char[MySerialization.Count];

          int nbc = _StringDecoder.GetChars(MySerialization.ToArray(), 0, MySerialization.Count, ret, 0, true);

          return new string(ret, 0, nbc);
          }

        // Demande la fin du buffer précédent
        int RemainderToDl = 0;

        // The stream position is the start of the current block; near the top of the file only the
        // bytes left before it are read, e.g. Position 100 with a 256-byte buffer reads 100 bytes.
        if (_BaseStream.Position < _Buffer.Length)
          RemainderToDl = (int)_BaseStream.Position;
        else
          RemainderToDl = _Buffer.Length;

        // On part vers l'arrière d'une quantité correspondant au buffer précédent
        _BaseStream.Seek(-RemainderToDl, SeekOrigin.Current);

        _BufferValidLen = _BaseStream.Read(_Buffer, 0, RemainderToDl);

        // Retour dans l'espace cible
        _BaseStream.Seek(-RemainderToDl, SeekOrigin.Current);

        // Initialisation de la position dans le buffer
        _PositionInBuffer = _BufferValidLen - 1;

        // Si CR LF est une rupture entre deux buffers, le premier LF du buffer suivant
        // doit être ignoré (car le CR est en queue de buffer dans le buffer précédent)
        if (_IgnoreNextLF)
          if (_Buffer[_PositionInBuffer] == 13)
            _PositionInBuffer--;

        _IgnoreNextLF = false;

        // Buffer incomplet ? On préviendra ensuite que c'est la fin du fichier
        if (RemainderToDl < _Buffer.Length)
          _EndOfFile = true;
        }

      return "";
      }

    /// <summary>
    /// Retourne la prochaine ligne dans le fichier en commencement le scan à la position de la
    /// ligne en cours de lecture
    /// </summary>
    /// <returns></returns>
    private string ReadForward()
      {
      StringBuilder MySerialization = new StringBuilder();

      char[] Chars = new char[_Buffer.Length];

      while (true)
        {
        int LastTextPosition = _PositionInBuffer;

        bool TextNotFound = false;

        while (!TextNotFound && _PositionInBuffer < _BufferValidLen)
          {
          if (_Buffer[_PositionInBuffer] == 10 || _Buffer[_PositionInBuffer] == 13)
            {
            TextNotFound = true;
            break;
            }

          _PositionInBuffer++;
          }

        // La position courante pointe sur un LF ou CR !
        int TextLen = _PositionInBuffer - LastTextPosition;

        // Il peut avoir plusieurs enregistrement vides consécutifs
        if (TextLen > 0)
          {
          int Read = _StringDecoder.GetChars(_Buffer, LastTextPosition, TextLen, Chars, 0, false);

          if (Read > 0)
            MySerialization.Append(Chars, 0, Read);
          }

        // Texte trouvé ?
        if (TextNotFound)
          {
          _PositionInBuffer++;

          if (_PositionInBuffer < _BufferValidLen)
            {
            // une nouvelle fin de ligne a été détectée
            if (_Buffer[_PositionInBuffer - 1] == 13 && _Buffer[_PositionInBuffer] == 10)
              _PositionInBuffer++;
            }

          else // Le cas d'un fichier en format CR LF, à la fin du buffer on a un CR. Il faudra
          // droper le premier LF en début du buffer suivant
            {
            _IgnoreNextLF = _Buffer[_PositionInBuffer - 1] == 13;
            }

          // Render la ligne
          return MySerialization.ToString();
          }

        // Fin d'analyse du fichier
        if (_EndOfFile)
          return MySerialization.ToString();

        // Charge le prochain buffer
        _BufferValidLen = _BaseStream.Read(_Buffer, 0, _Buffer.Length);
        _PositionInBuffer = 0;

        // Si CR LF est une rupture entre deux buffers, le premier LF du buffer suivant
        // doit être ignoré (car le CR est en queue de buffer dans le buffer précédent)
        if (_IgnoreNextLF)
          if (_Buffer[0] == 10)
            _PositionInBuffer++;

        _IgnoreNextLF = false;

        // Buffer incomplet ? On préviendra ensuite que c'est la fin du fichier
        if (_BufferValidLen < _Buffer.Length)
          _EndOfFile = true;
        }

      return "";
      }

    /// <summary>
    /// Ferme les flux ouverts
    /// </summary>
    public void Close()
      {
      _BaseStream.Close();
      }
    }
  }
