using System;
using System.Text;
using System.IO;

namespace NetworkLayer.Utilitaires
  {
  /// <summary>
  /// Cette classe protège les streams en transformant les CR / LF en séquence sûre
  /// \r ou \n - Notamment utile en TALDABEX pour remontrer les logs
  /// </summary>
  public class CRLFProtectedStreamEncoder : Stream
    {
    private readonly byte[] _EscapeSequenceLF;
    private readonly byte[] _EscapeSequenceCR;
    private readonly int _EscapeSequenceLen;
    public readonly System.IO.Stream BaseStream;
    private byte[] _ReadBuffer;
    private int _ReadBufferValidLen;

    public CRLFProtectedStreamEncoder(System.IO.Stream BaseStream, byte[] EchapSequence)
      {
      this.BaseStream = BaseStream;

      int len = EchapSequence.Length;

      // Each escape is the given prefix followed by 'r' or 'n'; e.g. prefix "\\" gives "\\r" and
      // "\\n", two bytes each.
      _EscapeSequenceLen = len + 1;

      _EscapeSequenceCR = new byte[_EscapeSequenceLen];
      _EscapeSequenceLF = new byte[_EscapeSequenceLen];

      Array.Copy(EchapSequence, _EscapeSequenceCR, len);
      Array.Copy(EchapSequence, _EscapeSequenceLF, len);

      _EscapeSequenceCR[len] = (byte)'r';
      _EscapeSequenceLF[len] = (byte)'n';
      }

    public CRLFProtectedStreamEncoder(System.IO.Stream BaseStream, string EchapSequence)
      : this(BaseStream, System.Text.Encoding.ASCII.GetBytes(EchapSequence))
      {
      }

    #region surcharges stream

    override public bool CanRead { get { return true; } }
    /// <summary>
    /// Seeking is unsupported because escaping changes the byte count, so positions in the two
    /// streams do not line up.
    /// </summary>
    override public bool CanSeek { get { return false; } } // Incompatible avec les substitutions de taille
    override public bool CanWrite { get { return true; } }
    override public long Length { get { throw new System.NotSupportedException(); } }
    override public long Position
      {
      get { throw new System.NotSupportedException(); }
      set { throw new System.NotSupportedException(); }
      }

    /// <summary>
    /// Read traitant le systeme d'encodage de caracteres protégés
    /// </summary>
    /// <param name="OutBuffer"></param>
    /// <param name="offset"></param>
    /// <param name="count"></param>
    /// <param name="Finalize"></param>
    /// <returns></returns>
    private int DecodeReadBuffer(byte[] OutBuffer, int offset, int count, bool Finalize)
      {
      int NbBytesOutCumule = 0;
      int NbBytesAroundEscMatch;

      int SourcePos = 0;
      int LastPosOut = 0;

      // Only positions where a whole escape still fits are examined; a possible partial escape at
      // the end of the buffer waits for more data unless finalizing.
      while (SourcePos <= _ReadBufferValidLen - _EscapeSequenceLen && count > 0)
        {
        /* Recherche de la séquence d'échappement */
        bool MatchLF = true, MatchCR = true;

        for (int i = 0; i < _EscapeSequenceLen; i++)
          {
          byte Old = _ReadBuffer[SourcePos + i];

          if (Old != _EscapeSequenceLF[i])
            {
            MatchLF = false;

            if (!MatchCR)
              break;
            }

          if (Old != _EscapeSequenceCR[i])
            {
            MatchCR = false;

            if (!MatchLF)
              break;
            }
          }

        if (MatchCR || MatchLF)
          {
          /* Copie du bloc sain associé à cette suite de \r ou \n */
          NbBytesAroundEscMatch = SourcePos - LastPosOut;

          if (NbBytesAroundEscMatch > 0)
            {
            Array.Copy(_ReadBuffer, LastPosOut, OutBuffer, offset, NbBytesAroundEscMatch);
            offset += NbBytesAroundEscMatch;
            }

          /* Mémorise le code ascii associé */
          if (MatchCR)
            OutBuffer[offset++] = 0x0D;
          else
            OutBuffer[offset++] = 0x0A;

          // count is the remaining room in the output: a matched escape takes one byte of it, and
          // a plain byte is reserved here and copied later.
          count--;

          // Tampon local dans la fonction
          NbBytesOutCumule = NbBytesOutCumule + NbBytesAroundEscMatch + 1;

          // On passe au suivant
          SourcePos += _EscapeSequenceLen;
          LastPosOut = SourcePos;
          }

        else
          {
          count--;
          SourcePos++;
          }
        }

      /* Ajout reste du fichier */
      NbBytesAroundEscMatch = SourcePos - LastPosOut;

      if (NbBytesAroundEscMatch > 0)
        {
        Array.Copy(_ReadBuffer, LastPosOut, OutBuffer, offset, NbBytesAroundEscMatch);
        offset += NbBytesAroundEscMatch;
        NbBytesOutCumule += NbBytesAroundEscMatch;
        }

      // At end of stream, trailing bytes too short to hold an escape are copied as they are,
      // limited to the room left.
      if (Finalize && count > 0)
        {
        NbBytesAroundEscMatch = _ReadBufferValidLen - SourcePos;

        if (NbBytesAroundEscMatch > count) // Utile cas rare finalize > Outbuffer...
          {
          Array.Copy(_ReadBuffer, SourcePos, OutBuffer, offset, count);
          NbBytesOutCumule += count;
          SourcePos += count;
          }
        else if (NbBytesAroundEscMatch > 0)
          {
          Array.Copy(_ReadBuffer, SourcePos, OutBuffer, offset, NbBytesAroundEscMatch);
          NbBytesOutCumule += NbBytesAroundEscMatch;
          SourcePos += NbBytesAroundEscMatch;
          }
        }

      // Bytes already handled are removed and the rest moved to the front of a new buffer of the
      // same size, ready for the next base read.
      _ReadBufferValidLen -= SourcePos;

      /* Converge les données non traitées du Readbuffers */
      if (_ReadBufferValidLen > 0)
        {
        byte[] NewBuffer = new byte[_ReadBuffer.Length];
        Array.Copy(_ReadBuffer, SourcePos, NewBuffer, 0, _ReadBufferValidLen);
        _ReadBuffer = NewBuffer;
        }

      return NbBytesOutCumule;
      }

    public override int Read(byte[] buffer, int offset, int count)
      {
      /* regen buffer si utile */
      if (_ReadBuffer == null)
        {
        // Allocated on first read only; it holds raw escaped bytes from the base stream that are
        // still to be decoded.
        _ReadBuffer = new byte[8192];
        _ReadBufferValidLen = 0;
        }

      int NbBytesOut = 0;

      /* Tant qu'on a de la place dans le buffer entré */
      while (count > 0)
        {
        /* Cas fin de buffer, regen une nouvelle série de datas sources */
        int RespaceToFillBuffer = _ReadBuffer.Length - _ReadBufferValidLen;

        if (RespaceToFillBuffer > 0)
          {
          int Nb = BaseStream.Read(_ReadBuffer, _ReadBufferValidLen, RespaceToFillBuffer);

          /* On prépare le dernier buffer mais on ne relancera pas le stream. Il reste encore
           * de la place pour parcourir un last data */
          if (Nb == 0)
            {
            // When the base stream is exhausted, the last decode is run with finalize so leftover
            // bytes are output as well.
            if (_ReadBufferValidLen > 0)
              NbBytesOut += DecodeReadBuffer(buffer, offset, count, true);

            return NbBytesOut;
            }

          _ReadBufferValidLen += Nb;
          }

        // When the buffer holds less than one escape sequence, this returns 0 and the loop keeps
        // going; the next read is then asked for 0 bytes.
        int NbCount = DecodeReadBuffer(buffer, offset, count, false);

        count -= NbCount;
        offset += NbCount;
        NbBytesOut += NbCount;
        }

      return NbBytesOut;
      }

    public override long Seek(long offset, System.IO.SeekOrigin origin)
      {
      throw new System.NotSupportedException();
      }
    public override void SetLength(long value)
      {
      throw new System.NotSupportedException();
      }

    public override void Write(byte[] buffer, int offset, int count)
      {
      int LastSpacedataPos = offset;
      int SpaceToInsert;

      while (count > 0)
        {
        /* Analyse le caractère */
        byte c = buffer[offset];

        /* C'est un caractère interdit, remplace à la volée */
        if (c == 0x0A || c == 0x0D)
          {
          SpaceToInsert = offset - LastSpacedataPos;

          if (SpaceToInsert > 0)
            BaseStream.Write(buffer, LastSpacedataPos, SpaceToInsert);

          if (c == 0x0A)
            BaseStream.Write(_EscapeSequenceLF, 0, _EscapeSequenceLen);
          else
            BaseStream.Write(_EscapeSequenceCR, 0, _EscapeSequenceLen);

          LastSpacedataPos = ++offset;
          }

        else
          offset++;

        count--;
        }

      SpaceToInsert = offset - LastSpacedataPos;

      if (SpaceToInsert > 0)
        BaseStream.Write(buffer, LastSpacedataPos, SpaceToInsert);
      }

    public override void Flush()
      {
      /* Pas de buffer en écriture */
      }

    #endregion
    }
  }
