/*
 * Converts a tree of nine Data types to and from protobuf wire format using protobuf-net's
 * low-level ProtoWriter and ProtoReader calls. The library asks GetKeyImpl for a type's index in
 * knownTypes, then calls Serialize or Deserialize with that index, and each switches to the
 * matching per-type Write or Read overload. Each Write emits only non-null and non-zero members as
 * numbered fields, and wraps nested objects in length-prefixed sub-items by recursing into the
 * nested type's Write. Each Read loops over field headers until the current sub-item ends, creates
 * its object on first need, and appends repeated fields onto any array already present. Root is
 * the outermost message holding Options, Packages and SaveData; Packages hold Levels and Quizzes,
 * Levels hold Questions, Questions hold Words and answer byte arrays, and Quizzes hold
 * QuizQuestions.
 */
using System;
using ProtoBuf;
using ProtoBuf.Meta;
using System.Collections.Generic;
public sealed class DataBuilder : TypeModel
{
    /// <summary>
    /// The position of each type in this array is its integer key: GetKeyImpl returns the index,
    /// and the case numbers in Serialize and Deserialize assume exactly this order, with Level at 0
    /// and Word at 8. Inserting or reordering an entry means renumbering both switches to match,
    /// otherwise values are routed to the wrong overload and the cast there throws.
    /// </summary>
    private static readonly Type[] knownTypes = new Type[] {typeof (Data.Level), typeof (Data.Options), typeof (Data.Package), typeof (Data.Question), typeof (Data.Quiz), typeof (Data.QuizQuestion), typeof (Data.Root), typeof (Data.SaveData), typeof (Data.Word)};
    /// <summary>
    /// Writes only the Level's own fields into whatever message is currently open; it writes no
    /// outer header or length, so callers nesting a Level wrap this call in a field header plus a
    /// StartSubItem/EndSubItem pair, as Package's Write does.
    /// </summary>
    private static void Write (Data.Level source, ProtoWriter writer)
    {
        // Exact-type check: an instance of a class derived from Level is rejected with an
        // exception instead of being written as a plain Level, since Read only ever constructs
        // Data.Level itself.
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Level)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Level), source.GetType ());
        }
        int __num = source.num;
        // Zero is omitted as the default, so Read never assigns num for such a Level. Negative
        // values are still written, and standard protobuf varint encoding makes each of them ten
        // bytes long.
        if (__num != 0)
        {
            ProtoWriter.WriteFieldHeader (1, WireType.Variant, writer);
            ProtoWriter.WriteInt32 (__num, writer);
        }
        string __display = source.display;
        // Only null is omitted; an empty string is still written as a zero-length field and reads
        // back as an empty string.
        if (__display != null)
        {
            ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
            ProtoWriter.WriteString (__display, writer);
        }
        byte[] __color = source.color;
        if (__color != null)
        {
            // The colour bytes go out as one length-delimited field; on read, AppendBytes adds
            // them onto the existing value rather than replacing it.
            ProtoWriter.WriteFieldHeader (3, WireType.String, writer);
            ProtoWriter.WriteBytes (__color, writer);
        }
        Data.Question[] __questions = source.questions;
        if (__questions != null)
        {
            // Each question becomes its own field-4 entry, which is how protobuf encodes a
            // repeated message. Null elements are skipped, so an array [q0, null, q1] reads back
            // as two entries and the elements after the gap shift down by one.
            foreach (Data.Question value in __questions)
            {
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader (4, WireType.String, writer);
                    // StartSubItem reserves a length prefix and EndSubItem fills it in after the
                    // nested Write, so the reader knows where this Question ends; each token must
                    // go back to its matching EndSubItem in nesting order.
                    SubItemToken subToken = ProtoWriter.StartSubItem (value, writer);
                    Write (value, writer);
                    ProtoWriter.EndSubItem (subToken, writer);
                }
            }
        }
        string __key = source.key;
        if (__key != null)
        {
            // Field 100 holds the key string on Level, Options, Package, Quiz and SaveData alike,
            // well apart from the low numbers used for their other members.
            ProtoWriter.WriteFieldHeader (100, WireType.String, writer);
            ProtoWriter.WriteString (__key, writer);
        }
    }
    /// <summary>
    /// Fills instance from the fields up to the end of the current sub-item or stream, or builds a
    /// new Level when instance is null. It returns the same object it was given, or the one it
    /// created, so the result is never null.
    /// </summary>
    private static Data.Level Read (Data.Level instance, ProtoReader reader)
    {
        int field;
        // ReadFieldHeader returns the next field number, or 0 when the current sub-item or stream
        // is exhausted, which ends the loop. Fields are matched by number, so their order on the
        // wire does not matter.
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    // The object is created lazily and passed to NoteObject to register it with
                    // the reader right after construction; every case repeats this, so whichever
                    // field arrives first creates it.
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Level (), reader);
                    // A later duplicate of field 1 overwrites the earlier value, so the last one
                    // read wins.
                    instance.num = reader.ReadInt32 ();
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Level (), reader);
                    string display = reader.ReadString ();
                    if (display != null)
                        instance.display = display;
                    break;
                case 3:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Level (), reader);
                    // AppendBytes concatenates the incoming bytes after the current colour, so two
                    // field-3 entries of 2 and 3 bytes leave a 5-byte array rather than only the
                    // second one.
                    byte[] color = ProtoReader.AppendBytes (instance.color, reader);
                    if (color != null)
                        instance.color = color;
                    break;
                case 4:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Level (), reader);
                    // Repeated questions are handled in two steps: adjacent field-4 entries are
                    // gathered into questionList in one pass, then the list is appended after any
                    // questions the instance already holds.
                    Data.Question[] oldQuestions = instance.questions;
                    Data.Question[] val;
                    List<Data.Question> questionList = new List<Data.Question>();
                    // The number is captured first because TryReadFieldHeader compares the next
                    // header against it. It consumes that header only on a match, so a different
                    // field is left in place for the outer loop.
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken subToken = ProtoReader.StartSubItem (reader);
                        // Each element is read into a fresh Question by passing null, never merged
                        // into an existing element.
                        questionList.Add (Read ((Data.Question) null, reader));
                        ProtoReader.EndSubItem (subToken, reader);
                    }
                    while (reader.TryReadFieldHeader (fieldNumber));
                    // Example: entries 4, 4, 100, 4 carrying A, B, a key and C. The first pass
                    // gathers [A, B] and stops at 100; after the key, this case runs again with an
                    // old length of 2 and the list [C], giving a three-slot array [A, B, C].
                    int prevLen = (oldQuestions == null ? 0 : oldQuestions.Length);
                    // A new array replaces the previous one on every pass, so code still holding
                    // the earlier array does not see the appended elements.
                    val = new Data.Question[prevLen + questionList.Count];
                    if (prevLen != 0)
                        oldQuestions.CopyTo (val, 0);
                    questionList.CopyTo (val, prevLen);
                    if (val != null)
                        instance.questions = val;
                    break;
                case 100:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Level (), reader);
                    string key = reader.ReadString ();
                    if (key != null)
                        instance.key = key;
                    break;
                // Unrecognised field numbers are skipped whole, so input that carries extra fields
                // still reads. The instance is created here too, so the result stays non-null.
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Level (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        // Reached with instance still null only when the sub-item has no fields at all. For
        // example, a Level written with num 0 and every reference null encodes as an empty
        // sub-item, and it still reads back as a new Level.
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Level (), reader);
        return instance;
    }
    /// <summary>
    /// Options holds only its key at field 100, so an Options with a null key encodes as an empty
    /// sub-item inside Root's field 1.
    /// </summary>
    private static void Write (Data.Options source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Options)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Options), source.GetType ());
        }
        string __key = source.key;
        if (__key != null)
        {
            ProtoWriter.WriteFieldHeader (100, WireType.String, writer);
            ProtoWriter.WriteString (__key, writer);
        }
    }
    /// <summary>
    /// Root's Read passes its existing options object in here, so a key read from the stream is set
    /// on that object instead of on a replacement Options.
    /// </summary>
    private static Data.Options Read (Data.Options instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 100:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Options (), reader);
                    string key = reader.ReadString ();
                    if (key != null)
                        instance.key = key;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Options (), reader);
                    // Everything other than field 100 is skipped, so an Options sub-item never
                    // fails on extra fields.
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Options (), reader);
        return instance;
    }
    /// <summary>
    /// Writes the number, mode, each level as field 3, each quiz as field 4, and the key last. The
    /// reader accepts these fields in any order.
    /// </summary>
    private static void Write (Data.Package source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Package)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Package), source.GetType ());
        }
        int __num = source.num;
        // As with Level, a zero num is omitted, and Read leaves num unassigned when field 1 is
        // missing.
        if (__num != 0)
        {
            ProtoWriter.WriteFieldHeader (1, WireType.Variant, writer);
            ProtoWriter.WriteInt32 (__num, writer);
        }
        string __mode = source.mode;
        if (__mode != null)
        {
            ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
            ProtoWriter.WriteString (__mode, writer);
        }
        Data.Level[] __levels = source.levels;
        if (__levels != null)
        {
            // Null levels are dropped, as with Level's questions, so the element count read back
            // can be smaller than the array written.
            foreach (Data.Level value in __levels)
            {
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader (3, WireType.String, writer);
                    SubItemToken subToken = ProtoWriter.StartSubItem (value, writer);
                    Write (value, writer);
                    ProtoWriter.EndSubItem (subToken, writer);
                }
            }
        }
        Data.Quiz[] __quizs = source.quizs;
        if (__quizs != null)
        {
            // Quizzes follow the levels under their own field number 4, each in its own
            // length-prefixed sub-item.
            foreach (Data.Quiz value2 in __quizs)
            {
                if (value2 != null)
                {
                    ProtoWriter.WriteFieldHeader (4, WireType.String, writer);
                    SubItemToken subToken = ProtoWriter.StartSubItem (value2, writer);
                    Write (value2, writer);
                    ProtoWriter.EndSubItem (subToken, writer);
                }
            }
        }
        string __key = source.key;
        if (__key != null)
        {
            ProtoWriter.WriteFieldHeader (100, WireType.String, writer);
            ProtoWriter.WriteString (__key, writer);
        }
    }
    /// <summary>
    /// Same read pattern as Level's Read: lazy creation, last-wins scalars, and gather-then-append
    /// for the two repeated nested fields.
    /// </summary>
    private static Data.Package Read (Data.Package instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Package (), reader);
                    instance.num = reader.ReadInt32 ();
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Package (), reader);
                    string mode = reader.ReadString ();
                    if (mode != null)
                        instance.mode = mode;
                    break;
                case 3:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Package (), reader);
                    // Levels at field 3 are gathered and appended exactly as Level's questions
                    // are, each element read into a fresh Level.
                    Data.Level[] oldLevels = instance.levels;
                    Data.Level[] val;
                    List<Data.Level> levelList = new List<Data.Level>();
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken subToken = ProtoReader.StartSubItem (reader);
                        levelList.Add (Read ((Data.Level) null, reader));
                        ProtoReader.EndSubItem (subToken, reader);
                    }
                    while (reader.TryReadFieldHeader (fieldNumber));
                    int prevLen = (oldLevels == null ? 0 : oldLevels.Length);
                    val = new Data.Level[prevLen + levelList.Count];
                    if (prevLen != 0)
                        oldLevels.CopyTo (val, 0);
                    levelList.CopyTo (val, prevLen);
                    if (val != null)
                        instance.levels = val;
                    break;
                case 4:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Package (), reader);
                    // Quizzes are collected under their own captured number, so interleaved runs
                    // are merged separately. Example: entries 3, 3, 4, 3 give levels [L1, L2] and
                    // quizzes [Q1] first; the last entry then appends L3 to make [L1, L2, L3].
                    Data.Quiz[] oldQuizs = instance.quizs;
                    Data.Quiz[] quizs;
                    List<Data.Quiz> quizList = new List<Data.Quiz>();
                    int quizFieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken subToken = ProtoReader.StartSubItem (reader);
                        quizList.Add (Read ((Data.Quiz) null, reader));
                        ProtoReader.EndSubItem (subToken, reader);
                    }
                    while (reader.TryReadFieldHeader (quizFieldNumber));
                    int prevLen2 = (oldQuizs == null ? 0 : oldQuizs.Length);
                    quizs = new Data.Quiz[prevLen2 + quizList.Count];
                    if (prevLen2 != 0)
                        oldQuizs.CopyTo (quizs, 0);
                    quizList.CopyTo (quizs, prevLen2);
                    if (quizs != null)
                        instance.quizs = quizs;
                    break;
                case 100:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Package (), reader);
                    string key = reader.ReadString ();
                    if (key != null)
                        instance.key = key;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Package (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Package (), reader);
        return instance;
    }
    /// <summary>
    /// Question has no number and no key: it writes a board byte array at field 1, words at field 2
    /// and answer byte arrays at field 3.
    /// </summary>
    private static void Write (Data.Question source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Question)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Question), source.GetType ());
        }
        byte[] __board = source.board;
        if (__board != null)
        {
            // Board bytes are written as a single length-delimited field; Read appends them onto
            // any board already present.
            ProtoWriter.WriteFieldHeader (1, WireType.String, writer);
            ProtoWriter.WriteBytes (__board, writer);
        }
        Data.Word[] __words = source.words;
        if (__words != null)
        {
            // Each word becomes its own nested field-2 entry, and null words are skipped.
            foreach (Data.Word value in __words)
            {
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
                    SubItemToken subToken = ProtoWriter.StartSubItem (value, writer);
                    Write (value, writer);
                    ProtoWriter.EndSubItem (subToken, writer);
                }
            }
        }
        byte[][] __answer = source.answer;
        if (__answer != null)
        {
            // Each answer array is its own field-3 entry. Null entries are skipped, but an empty
            // array is still written as a zero-length entry.
            foreach (byte[] value2 in __answer)
            {
                if (value2 != null)
                {
                    ProtoWriter.WriteFieldHeader (3, WireType.String, writer);
                    ProtoWriter.WriteBytes (value2, writer);
                }
            }
        }
    }
    /// <summary>
    /// Same read pattern as the other types; here field 1 is appended bytes, field 2 is repeated
    /// nested Words, and field 3 is repeated raw byte arrays.
    /// </summary>
    private static Data.Question Read (Data.Question instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Question (), reader);
                    // As with Level's colour, a second field-1 entry extends board instead of
                    // replacing it.
                    byte[] board = ProtoReader.AppendBytes (instance.board, reader);
                    if (board != null)
                        instance.board = board;
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Question (), reader);
                    Data.Word[] oldWords = instance.words;
                    Data.Word[] val;
                    List<Data.Word> wordList = new List<Data.Word>();
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken subToken = ProtoReader.StartSubItem (reader);
                        // Words are always read into fresh objects, then appended after any words
                        // the instance already holds.
                        wordList.Add (Read ((Data.Word) null, reader));
                        ProtoReader.EndSubItem (subToken, reader);
                    }
                    while (reader.TryReadFieldHeader (fieldNumber));
                    int prevLen = (oldWords == null ? 0 : oldWords.Length);
                    val = new Data.Word[prevLen + wordList.Count];
                    if (prevLen != 0)
                        oldWords.CopyTo (val, 0);
                    wordList.CopyTo (val, prevLen);
                    if (val != null)
                        instance.words = val;
                    break;
                case 3:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Question (), reader);
                    // Answers are collected like the other repeated fields, but each entry is raw
                    // bytes. AppendBytes with null starts a separate array for every entry, so
                    // entries never run together the way repeated board fields do.
                    byte[][] oldAnswers = instance.answer;
                    byte[][] val2;
                    List<byte[]> answerList = new List<byte[]>();
                    int answerFieldNumber = reader.FieldNumber;
                    do
                    {
                        answerList.Add (ProtoReader.AppendBytes (null, reader));
                    }
                    while (reader.TryReadFieldHeader (answerFieldNumber));
                    int prevLen2 = (oldAnswers == null ? 0 : oldAnswers.Length);
                    val2 = new byte[prevLen2 + answerList.Count][];
                    if (prevLen2 != 0)
                        oldAnswers.CopyTo (val2, 0);
                    answerList.CopyTo (val2, prevLen2);
                    if (val2 != null)
                        instance.answer = val2;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Question (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Question (), reader);
        return instance;
    }
    /// <summary>
    /// Writes the quiz number at field 1, each QuizQuestion as a nested field-2 entry, and the key
    /// at field 100; a zero number and null references are left out.
    /// </summary>
    private static void Write (Data.Quiz source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Quiz)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Quiz), source.GetType ());
        }
        int __num = source.num;
        if (__num != 0)
        {
            ProtoWriter.WriteFieldHeader (1, WireType.Variant, writer);
            ProtoWriter.WriteInt32 (__num, writer);
        }
        Data.QuizQuestion[] __questions = source.questions;
        if (__questions != null)
        {
            // Null quiz questions are skipped, so they do not survive a round trip.
            foreach (Data.QuizQuestion value in __questions)
            {
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
                    SubItemToken subToken = ProtoWriter.StartSubItem (value, writer);
                    Write (value, writer);
                    ProtoWriter.EndSubItem (subToken, writer);
                }
            }
        }
        string __key = source.key;
        if (__key != null)
        {
            ProtoWriter.WriteFieldHeader (100, WireType.String, writer);
            ProtoWriter.WriteString (__key, writer);
        }
    }
    /// <summary>
    /// Same read pattern as Level's Read, with nested QuizQuestions at field 2 in place of
    /// Questions.
    /// </summary>
    private static Data.Quiz Read (Data.Quiz instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Quiz (), reader);
                    instance.num = reader.ReadInt32 ();
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Quiz (), reader);
                    // QuizQuestions are gathered from adjacent field-2 entries and appended after
                    // any already on the instance, each read into a fresh object.
                    Data.QuizQuestion[] oldQuestions = instance.questions;
                    Data.QuizQuestion[] questions;
                    List<Data.QuizQuestion> questionList = new List<Data.QuizQuestion>();
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken subToken = ProtoReader.StartSubItem (reader);
                        questionList.Add (Read ((Data.QuizQuestion) null, reader));
                        ProtoReader.EndSubItem (subToken, reader);
                    }
                    while (reader.TryReadFieldHeader (fieldNumber));
                    int prevLen = (oldQuestions == null ? 0 : oldQuestions.Length);
                    questions = new Data.QuizQuestion[prevLen + questionList.Count];
                    if (prevLen != 0)
                        oldQuestions.CopyTo (questions, 0);
                    questionList.CopyTo (questions, prevLen);
                    if (questions != null)
                        instance.questions = questions;
                    break;
                case 100:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Quiz (), reader);
                    string key = reader.ReadString ();
                    if (key != null)
                        instance.key = key;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Quiz (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Quiz (), reader);
        return instance;
    }
    /// <summary>
    /// Writes the question text at field 1, each example string as its own field-2 entry, and the
    /// answer text at field 3; all three are plain strings, with no nested sub-items.
    /// </summary>
    private static void Write (Data.QuizQuestion source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.QuizQuestion)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.QuizQuestion), source.GetType ());
        }
        string __question = source.question;
        if (__question != null)
        {
            ProtoWriter.WriteFieldHeader (1, WireType.String, writer);
            ProtoWriter.WriteString (__question, writer);
        }
        string[] __examples = source.examples;
        if (__examples != null)
        {
            // Null examples are skipped, while empty strings are still written and come back as
            // empty entries.
            foreach (string value in __examples)
            {
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
                    ProtoWriter.WriteString (value, writer);
                }
            }
        }
        string __answer = source.answer;
        if (__answer != null)
        {
            ProtoWriter.WriteFieldHeader (3, WireType.String, writer);
            ProtoWriter.WriteString (__answer, writer);
        }
    }
    /// <summary>
    /// Same read pattern as the other types, except the repeated field holds strings, not nested
    /// messages.
    /// </summary>
    private static Data.QuizQuestion Read (Data.QuizQuestion instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.QuizQuestion (), reader);
                    string question = reader.ReadString ();
                    if (question != null)
                        instance.question = question;
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.QuizQuestion (), reader);
                    // Strings are not wrapped in sub-items, so each entry is read directly with
                    // ReadString and no StartSubItem or EndSubItem tokens are needed.
                    string[] oldExamples = instance.examples;
                    string[] val;
                    List<string> exampleList = new List<string>();
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        exampleList.Add (reader.ReadString ());
                    }
                    while (reader.TryReadFieldHeader (fieldNumber));
                    int prevLen = (oldExamples == null ? 0 : oldExamples.Length);
                    val = new string[prevLen + exampleList.Count];
                    if (prevLen != 0)
                        oldExamples.CopyTo (val, 0);
                    exampleList.CopyTo (val, prevLen);
                    if (val != null)
                        instance.examples = val;
                    break;
                case 3:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.QuizQuestion (), reader);
                    string answer = reader.ReadString ();
                    if (answer != null)
                        instance.answer = answer;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.QuizQuestion (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.QuizQuestion (), reader);
        return instance;
    }
    /// <summary>
    /// Root is the outermost message: options as a single nested message at field 1, packages as
    /// repeated nested messages at field 2, and save data as a single nested message at field 10.
    /// </summary>
    private static void Write (Data.Root source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Root)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Root), source.GetType ());
        }
        Data.Options __options = source.options;
        if (__options != null)
        {
            // A single nested message still needs its own field header and sub-item, so the
            // options' key ends up inside a length-prefixed block.
            ProtoWriter.WriteFieldHeader (1, WireType.String, writer);
            SubItemToken subToken = ProtoWriter.StartSubItem (__options, writer);
            Write (__options, writer);
            ProtoWriter.EndSubItem (subToken, writer);
        }
        Data.Package[] __packages = source.packages;
        if (__packages != null)
        {
            // Packages are written in array order, null entries skipped; each one recurses through
            // levels, quizzes and their questions.
            foreach (Data.Package value in __packages)
            {
                if (value != null)
                {
                    ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
                    SubItemToken subToken = ProtoWriter.StartSubItem (value, writer);
                    Write (value, writer);
                    ProtoWriter.EndSubItem (subToken, writer);
                }
            }
        }
        Data.SaveData __saveData = source.saveData;
        if (__saveData != null)
        {
            // Save data sits at field 10; numbers 3 to 9 are not used by this Root.
            ProtoWriter.WriteFieldHeader (10, WireType.String, writer);
            SubItemToken subToken = ProtoWriter.StartSubItem (__saveData, writer);
            Write (__saveData, writer);
            ProtoWriter.EndSubItem (subToken, writer);
        }
    }
    /// <summary>
    /// Reads the outermost message. Single nested fields merge into objects already on the
    /// instance, and repeated packages are appended after any existing ones.
    /// </summary>
    private static Data.Root Read (Data.Root instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Root (), reader);
                    // Unlike repeated elements, the current options object is passed into Read. A
                    // second field-1 entry, or reading into a Root that already has options,
                    // therefore updates that object's key instead of replacing it.
                    Data.Options option = instance.options;
                    SubItemToken subToken = ProtoReader.StartSubItem (reader);
                    Data.Options readOptions = Read (option, reader);
                    ProtoReader.EndSubItem (subToken, reader);
                    option = readOptions;
                    if (option != null)
                        instance.options = option;
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Root (), reader);
                    // Packages are gathered from adjacent field-2 entries and appended after
                    // existing ones, each read fresh with a null instance.
                    Data.Package[] oldPackages = instance.packages;
                    Data.Package[] val;
                    List<Data.Package> packageList = new List<Data.Package>();
                    int fieldNumber = reader.FieldNumber;
                    do
                    {
                        SubItemToken subToken2 = ProtoReader.StartSubItem (reader);
                        packageList.Add (Read ((Data.Package) null, reader));
                        ProtoReader.EndSubItem (subToken2, reader);
                    }
                    while (reader.TryReadFieldHeader (fieldNumber));
                    int prevLen = (oldPackages == null ? 0 : oldPackages.Length);
                    val = new Data.Package[prevLen + packageList.Count];
                    if (prevLen != 0)
                        oldPackages.CopyTo (val, 0);
                    packageList.CopyTo (val, prevLen);
                    if (val != null)
                        instance.packages = val;
                    break;
                case 10:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Root (), reader);
                    // Save data is merged the same way as options: the existing object is passed
                    // in and has its key overwritten, and a new SaveData is created only when none
                    // is set.
                    Data.SaveData save = instance.saveData;
                    SubItemToken subToken3 = ProtoReader.StartSubItem (reader);
                    Data.SaveData readSave = Read (save, reader);
                    ProtoReader.EndSubItem (subToken3, reader);
                    save = readSave;
                    if (save != null)
                        instance.saveData = save;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Root (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Root (), reader);
        return instance;
    }
    /// <summary>
    /// SaveData carries only the key at field 100, so a null key yields an empty sub-item under
    /// Root's field 10.
    /// </summary>
    private static void Write (Data.SaveData source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.SaveData)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.SaveData), source.GetType ());
        }
        string __key = source.key;
        if (__key != null)
        {
            ProtoWriter.WriteFieldHeader (100, WireType.String, writer);
            ProtoWriter.WriteString (__key, writer);
        }
    }
    /// <summary>
    /// Sets key when field 100 is present and skips everything else; an empty sub-item yields a new
    /// SaveData with no key assigned.
    /// </summary>
    private static Data.SaveData Read (Data.SaveData instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 100:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.SaveData (), reader);
                    string key = reader.ReadString ();
                    if (key != null)
                        instance.key = key;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.SaveData (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.SaveData (), reader);
        return instance;
    }
    /// <summary>
    /// Writes the word text at field 1 and the phrase at field 2; either is left out when null.
    /// </summary>
    private static void Write (Data.Word source, ProtoWriter writer)
    {
        if (object.ReferenceEquals (source.GetType (), typeof (Data.Word)) == false)
        {
            TypeModel.ThrowUnexpectedSubtype (typeof (Data.Word), source.GetType ());
        }
        string __word = source.word;
        if (__word != null)
        {
            ProtoWriter.WriteFieldHeader (1, WireType.String, writer);
            ProtoWriter.WriteString (__word, writer);
        }
        string __phrase = source.phrase;
        if (__phrase != null)
        {
            ProtoWriter.WriteFieldHeader (2, WireType.String, writer);
            ProtoWriter.WriteString (__phrase, writer);
        }
    }
    /// <summary>
    /// Last-wins reads of the two strings; a Word whose sub-item is empty comes back as a new
    /// object with neither string assigned.
    /// </summary>
    private static Data.Word Read (Data.Word instance, ProtoReader reader)
    {
        int field;
        while ((field = reader.ReadFieldHeader ()) > 0)
        {
            switch (field)
            {
                case 1:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Word (), reader);
                    string word = reader.ReadString ();
                    if (word != null)
                        instance.word = word;
                    break;
                case 2:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Word (), reader);
                    string phrase = reader.ReadString ();
                    if (phrase != null)
                        instance.phrase = phrase;
                    break;
                default:
                    if (instance == null)
                        ProtoReader.NoteObject (instance = new Data.Word (), reader);
                    reader.SkipField ();
                    break;
            }
        }
        if (instance == null)
            ProtoReader.NoteObject (instance = new Data.Word (), reader);
        return instance;
    }
    /// <summary>
    /// Returns the type's index in knownTypes, or -1 for any type not listed, including classes
    /// derived from the listed ones. Example: typeof(Data.Package) gives 2, which Serialize and
    /// Deserialize route to the Package overloads.
    /// </summary>
    protected override int GetKeyImpl (Type type) => Array.IndexOf<Type> (knownTypes, type);

    /// <summary>
    /// Dispatches on the key returned by GetKeyImpl. value must be the type at that index, or the
    /// cast throws InvalidCastException; keys outside 0 to 8 write nothing.
    /// </summary>
    protected override void Serialize (int key, object value, ProtoWriter writer)
    {
        switch (key)
        {
            case 0:
                Write ((Data.Level) value, writer);
                break;
            case 1:
                Write ((Data.Options) value, writer);
                break;
            case 2:
                Write ((Data.Package) value, writer);
                break;
            case 3:
                Write ((Data.Question) value, writer);
                break;
            case 4:
                Write ((Data.Quiz) value, writer);
                break;
            case 5:
                Write ((Data.QuizQuestion) value, writer);
                break;
            case 6:
                Write ((Data.Root) value, writer);
                break;
            case 7:
                Write ((Data.SaveData) value, writer);
                break;
            case 8:
                Write ((Data.Word) value, writer);
                break;
            default:
                break;
        }
    }
    /// <summary>
    /// value is an existing object to merge into, or null to create one. Every Read overload
    /// returns the instance it was given, or the one it created, while an unrecognised key returns
    /// null without reading any input.
    /// </summary>
    protected override object Deserialize (int key, object value, ProtoReader reader)
    {
        switch (key)
        {
            case 0:
                return Read ((Data.Level) value, reader);
            case 1:
                return Read ((Data.Options) value, reader);
            case 2:
                return Read ((Data.Package) value, reader);
            case 3:
                return Read ((Data.Question) value, reader);
            case 4:
                return Read ((Data.Quiz) value, reader);
            case 5:
                return Read ((Data.QuizQuestion) value, reader);
            case 6:
                return Read ((Data.Root) value, reader);
            case 7:
                return Read ((Data.SaveData) value, reader);
            case 8:
                return Read ((Data.Word) value, reader);
            default:
                return null;
        }
    }
}
