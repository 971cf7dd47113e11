/*
 * Holds a fixed, in-memory table of song lyrics and hands entries out by position. The table is a
 * jagged array of three groups: the first holds 26 songs, one per letter A to Z, the second holds
 * 9 sing-along songs, and the third holds 24 songs on basic topics. Each song is a Data object
 * that wraps one multi-line string, and the two lookup methods index straight into the shared
 * table with no copying. Nothing needs to be set up first, because the table is filled by a static
 * initializer before any lookup reads it.
 */
namespace BribeRex.Scene.V1
{
    /// <summary>
    /// Static holder for the lyrics table and its two lookups. It keeps no state apart from the
    /// table, which is never rebuilt, so the same objects come back on every call. A caller picks
    /// entries by integer position only: the outer index chooses the group and the inner index
    /// chooses the song. Adding, removing or reordering an entry moves every later index in that
    /// group, so any code that stores or computes these numbers must be changed along with the
    /// table.
    /// </summary>
    public static class LyricsData
    {
        /// <summary>
        /// One song entry, made of a single text field. It is a reference type, so every caller
        /// that reaches an entry through the lookups gets the same instance that sits in the table,
        /// not a copy. The class has no equality or validation logic of its own, and two entries
        /// with the same text are still separate objects.
        /// </summary>
        public class Data
        {
            /// <summary>
            /// The full song text, title included. Each string here begins with a title line
            /// wrapped in bold and color tags, then a blank line, then the verses. Whatever shows
            /// this text must read those tags or they will appear as plain characters. The field is
            /// public and not read-only, so an assignment from outside changes the stored lyric for
            /// every later reader until the program restarts.
            /// </summary>
            public string m_text;
            //------------------------------------------------
            public Data(string text)
            {
                // Stores the given reference as it is: there is no check for null or empty text
                // and no trimming. A null passed here would be kept and returned later as the song
                // text.
                m_text = text;
            }
        }

        /// <summary>
        /// Outer array: group 0 has 26 songs (A at index 0 through Z at index 25), group 1 has 9
        /// (indexes 0 to 8), and group 2 has 24 (indexes 0 to 23). The last three songs in group 2
        /// have no label comment but still take indexes 21, 22 and 23. Being static readonly fixes
        /// only the outer reference; the inner arrays and their elements can still be changed in
        /// place. Each text is a verbatim string, so its line breaks, blank lines and trailing
        /// spaces are kept exactly as written in the source. Curly quotes are safe inside these
        /// strings, but a straight double quote must be written twice.
        /// </summary>
        static readonly Data[][] m_LyricsData = {
            // LyricsCategory.ALPABET
            new Data[] {
                // LyricsIndex.PIECE_00_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter A Song</color></b>

Alan ate an apple, and awesome it did taste.
Ava ate an apricot, and not a bite did waste.
Andy watched a little ant crawl along the ground.
And Allie watched an alligator swim without a sound.

The alphabet begins with a.
Hooray! Hooray! Hooray for a!
Let’s find the words that start with letter a—amazing letter a!

At the airport, Aaron watches airplanes in the air.
Annie saw an antelope and knew to be aware.
Archie is an artist. Amber flies a kite.
And Abby is an actress. She acts all day and night!

The alphabet begins with a.
Hooray! Hooray! Hooray for a!
Let’s find the words that start with letter a—amazing letter a!

At the beach, Amanda found an abalone shell.
She took it to her school one day to use for show-and-tell.
Ariel can count to ten and knows her ABC’s.
And Angie is an acrobat and swings from a trapeze.

The alphabet begins with a.
Hooray! Hooray! Hooray for a!
Let’s find the words that start with letter a—amazing letter a!
Oh yeah. Amazing letter a! One more time!
Amazing and adorable and absolutely awesome letter a.
Oh yeah! Whooo!"),
                // LyricsIndex.PIECE_01_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter B Song</color></b>

Bobby Bugsby had a bike,
a birthday present from his brother Mike.
His big boy bike was shiny black,
with a bell on the front and a flag on the back.

Lots of words begin with the letter b!
When you open a book, how many words do you see
beginning with the letter b? 

Billy Brown bought a blue balloon;
gave the balloon to his pet baboon.
He named his pet baboon Babette.
They became best buddies from the day they met.

Lots of words begin with the letter b!
When you open a book, how many words do you see
beginning with the letter b?

Now, “Bebop” Bennett was a busy boy.
He bopped and bounced all around with joy.
He could boogie-woogie, break-dance, and do ballet. Wow!
Bravo “Bebop” Bennett! Bend and take a little bow!

For breakfast, Beth and Betty would bake.
Baskets of biscuits and bagels they’d make.
They made bacon, bologna, and bowls of beef stew,
and butterscotch pudding, and banana bread too!

Lots of words begin with the letter b!
When you open a book, how many words do you see
beginning with the letter b?
Lots of words begin with the letter b!
When you open a book, how many words do you see
beginning with the letter b?"),
                // LyricsIndex.PIECE_02_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter C Song</color></b>

“C” is the sound of the third letter, c, 
like candle, cook, and curiosity, 
camera, car, cow, and crane, 
cartoon, canoe, and candy cane! 

Here we go!

C, c, c, c! C, c, c, c! 
Let’s celebrate the letter c, 
the letter in the alphabet that follows b—
the cute and curvy letter c!

Cammy and Carly baked a carrot cake. 
And coconut cookies they did also make. 
They carefully drank cocoa from a coffee cup 
and ate the yummy cookies and the cake all up. 

C, c, c, c! C, c, c, c! 
Let’s celebrate the letter c, 
the letter in the alphabet that follows b—
the cute and curvy letter c! 
Hey! C, c, c!

Carly’s cousins live in Canyon Town, 
a cool cowboy and a comical clown, 
the cutest little cousins that you’ve ever seen 
in their clown and cowboy costumes out on Halloween. 

Now, Calypso Connor had a calico cat, 
a cranky, crabby, crazy cat named Matt. 
Ay, caramba! He was such a lazy grouch, 
curled up on a cushion in the corner of the couch! 
Come on now! 

C, c, c, c! C, c, c, c! 
Let’s celebrate the letter c, 
the letter in the alphabet that follows b—
the cute and curvy letter c!

C, c, c, c! C, c, c, c! 
Let’s celebrate the letter c, 
the letter in the alphabet that follows b—
the cute and curvy letter c! 
Hey!"),
                // LyricsIndex.PIECE_03_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter D Song</color></b>

Daniel was a drummer. 
He drummed his drums all day. 
Darla was a dancer 
who would dance the day away. 

Deedle dum deedly, deedly dee! 
D is the letter that follows c. 
How many words do you think there can be 
that begin with the dandy letter d? 

Debbie ate her dinner. 
The dumplings were delicious. 
She drank her drink, then in the sink, 
Deb did her dirty dishes. 

Deedle dum deedly, deedly dee! 
D is the letter that follows c. 
How many words do you think there can be 
that begin with the dandy letter d?

David was a diver. 
He dove in deep dark water. 
He caught a baby dragonfish 
to give to his dear daughter. 

Deedle dum deedly, deedly dee! 
D is the letter that follows c. 
How many words do you think there can be 
that begin with the dandy letter d?

Deedee had a darling dog, 
a dainty little poodle. 
When Darla played her didgeridoo, 
Fifi did the dipsy-doodle. 

Deedle dum deedly, deedly dee! 
D is the letter that follows c. 
How many words do you think there can be 
that begin with the dandy letter d?"),
                // LyricsIndex.PIECE_04_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter E Song</color></b>

Come along with me, and let’s sing about e, 
the letter that follows the fourth letter d. 
How many words in this song will there be 
that begin with the excellent fifth letter e?

Emma the emu and Ellie the elephant 
enjoy being friends at the zoo. 
Ellie eats peanuts, and Emma eats insects, 
and each one eats fruits and grass, too. 

Come along with me, and let’s sing about e, 
the letter that follows the fourth letter d. 
How many words in this song will there be 
that begin with the excellent fifth letter e?

Edith the eagle laid eight eagle eggs 
and on them ’til spring, took a seat. 
The eggs all hatched early. Their feathers were curly! 
Lots of peeping and cheeping, 
no time for any sleeping—
the eight hungry eagles wanted something to eat!

Come along with me, let’s sing about e, 
the letter that follows the fourth letter d. 
How many words in this song will there be 
that begin with the excellent fifth letter e?
That begin with the excellent fifth letter e!"),
                // LyricsIndex.PIECE_05_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter F Song</color></b>

I am Fabio, chef fantastico! 

Freddy’s favorite food is french fries. Fifi favors fish. 
To eat fajitas every day is Faviola’s wish.

Felice is fond of fluffy frosting. Francie wants French toast. 
A bowl of fettuccine is what Farah wants the most. 

Fee, fi, fo, fum! 
I’m looking for a chef 
who’s in the mood to make fabulous food 
beginning with the letter f. 

Fatima likes to eat falafel. Fletcher likes fried rice. 
Frieda feels like fruitcake. Frank says, 
     “Frog legs might taste nice!” 

Felipe found a fortune cookie. Fritzy found a fig. 
When Fran and Fergie eat fondue it makes them dance a jig! 

Fee, fi, fo, fum!  
I’m looking for a chef 
who’s in the mood to make fabulous food 
beginning with the letter f.

Now here’s to frankfurters and fruit. (Frankfurters and fruit?) 
Do you like figs and frosty flakes? (Figs and frosty flakes?) 
I like chocolate fudge and fritters, (Chocolate fudge and fritters?) and old-fashioned funnel cakes! 
Yum yum yum! 

Fee, fi, fo, fum!   
I’m looking for a chef 
who’s in the mood to make fabulous food 
beginning with the letter f.

Fee, fi, fo, fum!  
I’m looking for a chef 
who’s in the mood to make fabulous food 
beginning with the letter f.

I am molto fabuloso! 
Yes, I make the food that starts with letter f!"),
                // LyricsIndex.PIECE_06_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter G Song</color></b>

The letter g has a “g” sound, like gummy, gulp, and goo. 
Lots of words begin with g. I’ll sing a few for you! 

Turkeys all say gobble gobble! 
Babies say goo goo! 
Gorillas go ooh ooh ahh ahh! 
Ghoulie ghosts will just say boo! 

Gooey, gurgle, goopy, gushy—funny words that start with g! 
Where would a word like giggle be without that goofy letter g? 
Without that goofy letter g! 

Goldie the goldfish and Gus the guppy 
keep swimming to and fro. 
When Gus gets going, Goldie goes 
wherever Gus decides to go! 

Gooey, gurgle, goopy, gushy—funny words that start with g! 
Where would a word like giggle be without that goofy letter g? 
Without that goofy letter g!

Now, Gary goes gallopin’ in the rain. 
Through mud puddles, Gary sloshes. 
He keeps his feet from gettin’ wet 
when he wears his green galoshes! 

Gooey, gurgle, goopy, gushy—funny words that start with g! 
Where would a word like giggle be without that goofy letter g? 

Gooey, gurgle, goopy, gushy—funny words that start with g! 
Where would a word like giggle be without that goofy letter g? 
Without that goofy letter g! Without that goofy letter g!

The letter that goes “g”! Uh, what was it again? 
Letter g!"),
                // LyricsIndex.PIECE_07_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter H Song</color></b>

The letter h has a “h” sound. 
There are lots of h words in this song! 
How many can you hear? 
I hope you’ll happily sing along...here we go! 

Ha ha, ho ho, hee hee hee—sing this happy song with me. 
How many h words can there be? H is the letter that follows g! 

Now Ho-Hum Harry had a hammer. 
How he liked to pound it! 
He hid his hammer in the house, 
but his sister Hannah found it. 

Half a herd of happy hippos 
hung out in a huddle. 
They had a most hilarious time 
hip-hopping in a puddle. 

Ha ha, ho ho, hee hee hee—sing this happy song with me. 
How many h words can there be? H is the letter that follows g!

For hula hoop, and helicopter, 
hankie, horse, and hay, 
harmonica, and honeybee, shout out, 
“Hip, hip, hooray! Hip, hip, hooray!”

Ha ha, ho ho, hee hee hee—sing this happy song with me. 
How many h words can there be? H is the letter that follows g!
Help me out now! 

Ha ha, ho ho, hee hee hee—sing this happy song with me. 
How many h words can there be? H is the letter that follows g!
“Hip, hip, hooray!”
"),
                // LyricsIndex.PIECE_08_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter I Song</color></b>

Ina lived inside an icy igloo 
on an iceberg in the cold Antarctic seas. 
She didn’t keep her ice cream in an icebox 
’cause the ice inside the igloo kept it cold enough to freeze. 

I, i, i, i, i-i-i! 
We sing about words that start with i. 
They’re easy to recognize, give it a try— 
words that begin with the incredible letter i. 

Izzy and Irene lived on an island. 
They had a pet iguana that they named Ike. 
Izzy tried to feed Ike chocolate icing. 
But Irene said that the icing isn’t something Ike would like. 

I, i, i, i, i-i-i! 
We sing about words that start with i. 
They’re easy to recognize, give it a try— 
words that begin with the incredible letter i.

Ivy, itchy, icky (ick!), 
iron, insect, ink, 
icicle, infinity. 
That’s it for now, I think. 

I, i, i, i, i-i-i! 
We sing about words that start with i. 
They’re easy to recognize, give it a try— 
words that begin with the incredible letter i.

I, i, i, i, i-i-i! 
We sing about words that start with i. 
They’re easy to recognize, give it a try— 
words that begin with the incredible letter i.
Words that begin with the incredible letter i!
"),
                // LyricsIndex.PIECE_09_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter J Song</color></b>

The sound for letter j is “j,” like Julie, Josh, and Joe. 
Lots of names begin with j. How many do you know? 

Jimmy, Jordan, Jack, and Jill, 
Justin, Jerry, and John, 
Jaden, Janet, Jenny, and Jake— 
the list goes on and on and on and on. 

After i is the letter j! 
J words are such fun to say: jelly, juggle, jiggle, hey! 
Let’s say, “Yay!” for the joyful letter j. 

Joan is always jovial. 
Jeff is always jolly. 
Jeremiah jumps for joy. 
And, that’s no joke, by golly. 

After i is the letter j! 
J words are such fun to say: jelly, juggle, jiggle, hey! 
Let’s say, “Yay!” for the joyful letter j. 

Now, here are more fun j words, like jivey, juicy, jumble, 
jungle, jangle, jammy, jingle, jingle— 
out the j words tumble! 

After i is the letter j! 
J words are such fun to say: jelly, juggle, jiggle, hey! 
Let’s say, “Yay!” for the joyful letter j. 

After i is the letter j! 
J words are such fun to say: jelly, juggle, jiggle, hey! 
Let’s say, “Yay!” for the joyful letter j. 

After i is the letter j! 
J words are such fun to say: jelly, juggle, jiggle, hey! 
Let’s say, “Yay!” for the joyful letter j. "),
                // LyricsIndex.PIECE_10_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter K Song</color></b>

Kaylee found a talking frog, 
and being a kind little miss, 
she picked up the frog, who asked her, 
“Would you kindly give me a kiss?” 
She kissed the frog on the top of his head, 
then jumped back in surprise. 
The talking frog turned into a king, 
right before her eyes! 

The king gave Kaylee the key to his kingdom, 
and asked, “Will you marry me?” 
Kaylee married the king, and they had lots of kids, 
and forever lived happily! 

Hooray! (Hooray!) Hooray! (Hooray!) for the letter k! 
The one that comes right after the letter j. 
I could sing about k all day. 
Hooray! (Hooray!) Hooray! (Hooray!) for the letter k! 

Kenny was a musical kid, 
who played songs on his kazoo. 
But when he did, it tickled his nose, 
and made him sneeze, “Kerchoo!” 
He had a little sister named Kimmy, 
who liked to fly her kite. 
Kenny helped Kimmy to tie on a string 
and told her, “Hold it tight!” 

But Kimmy couldn’t keep holding on, 
and the kite flew way up high. 
When it disappeared behind a cloud, 
she kissed that kite goodbye! 

Hooray! (Hooray!) Hooray! (Hooray!) for the letter k! 
The one that comes right after the letter j. 
I could sing about k all day. 
Hooray! (Hooray!) Hooray! (Hooray!) for the letter k!

So here’s to Kaylee, the king, the kiss, and the key, 
to Kenny and his kazoo, 
to Kimmy’s kite that flew out of sight, 
and the sneeze that went, “Kerchoo!” 

Hooray! (Hooray!) Hooray! (Hooray!) for the letter k! 
The one that comes right after the letter j. 
I could sing about k all day. 

Hooray! (Hooray!) Hooray! (Hooray!) for the letter k!
Hooray! (Hooray!) Hooray! (Hooray!) for the letter k! 
The one that comes right after the letter j. 
I could sing about k all day. 
Hooray! (Hooray!) Hooray! (Hooray!) for the letter k!"),
                // LyricsIndex.PIECE_11_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter L Song</color></b>

Lori picked a load of lemons. I wonder what Lori made—
a lovely, luscious, lemon pie, and lots of lemonade! 

And Leo was a lazy lion. He would lie down all day. 
When a lizard landed on his leg, he leapt up and ran away! 

La la la la, loo loo loo. 
When this little song is through 
you will all know how to tell 
the words that begin with the letter l. 

Lollipops and ladybugs, lucky, love, and laughter—
words that start with the letter l live on forever after! 

La la la la, loo loo loo.
Now this little song is through, 
and you all know how to tell 
the words that begin with the letter l."),
                // LyricsIndex.PIECE_12_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter M Song</color></b>

You have to press your lips together when you say the letter m. 
Words like mittens, moon and marshmallow are just a few of them. 
Let’s make a little music as you sing along with me. 
Listen for the m words in this little melody. 

Max the monkey mashed mangos and melons 
and topped that mix off with a cherry. 
Whenever he’d munch on this mishmash for lunch, 
each mouthful made Max feel so merry. 

So let’s hear it for m. You know it so well. 
When you sing about m words, it’s easy to tell. 
So open your mouths, and let’s give a yell 
for the marvelous letter that comes after l: letter m! 

Mike the marine wrote a message to Mindy 
and mailed that message on a Monday. 
The message he mailed said, “If you marry me, 
we’ll be Mr. and Mrs. this coming Sunday!” 

So let’s hear it for m. You know it so well. 
When you sing about m words, it’s easy to tell. 
So open your mouths, and let’s give a yell 
for the marvelous letter that comes after l: letter m!

M is for mother and marble and moo, 
muffins and mushrooms and mulligan stew.  
Munchkins are small. Mammoths are tall. 
A mackerel’s a fish, and a minnow is too. Whoo-hoo! 

So let’s hear it for m. You know it so well. 
When you sing about m words, it’s easy to tell. 
So open your mouths, and let’s give a yell 
for the marvelous letter that comes after l: 
letter m, letter m, letter m!

"),
                // LyricsIndex.PIECE_13_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter N Song</color></b>

Nancy’s niece Naomi neatly nibbled on her noodles. 
Nancy’s nephew Noah noisily slurped his by the oodles! 

Na na neeny neeny noo noo noo! Na na neeny neeny nay! 
These nonsense words begin with n and are so much fun to say! 

Now, Nina’s pony named Nugget needed her to feed him hay. 
He’d nuzzle Nina with his nose, 
and he would neigh when she went away. 

Na na neeny neeny noo noo noo! Na na neeny neeny nay! 
These nonsense words begin with n and are so much fun to say! 

Ned and Nathan’s nana Nora gave them each a nickel. 
They went next door to the neighborhood store 
and bought some nuts and a crunchy pickle! Mmmm!

Na na neeny neeny noo noo noo! Na na neeny neeny nay! 
These nonsense words begin with n and are so much fun to say! 

Na na neeny neeny noo noo noo! Na na neeny neeny nay! 
These nonsense words begin with n and are so much fun to say! 
"),
                // LyricsIndex.PIECE_14_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter O Song</color></b>

Odelay, odelay, odelay—oh! 
Odelay, odelay—aye! 
I could sing odelay all day 
because o words are such fun to say! 

An otter swam out in the ocean. 
The name of the otter was Otto. 
“When I swim through a wave, I have to be brave!”— 
that’s Otto the otter’s own motto! 

On a branch on the top of an oak tree 
lived a noisy old owl named Ollie. 
“No one gives a toot when I sit here and hoot!” 
said Ollie the owl, by golly! 

Odelay, odelay, odelay—oh! 
Odelay, odelay—aye! 
I could sing odelay all day 
because o words are such fun to say!

Oliver lived in Ohio.
Cans of black olives he’d buy.
After eatin’ one can, he soon was a man
full of oodles of olives—“Oh my!”

And Owen put on his blue overalls.
He put on his overcoat, too.
He was all dressed at last, but he got dressed so fast,
Owen went out with only one shoe!

Odelay, odelay, odelay—oh! 
Odelay, odelay—aye! 
I could sing odelay all day 
because o words are such fun to say!

A tuba goes oom-pah-pah! Piggies say oink! 
When you get a boo-boo, you say ouch! 
Okra is slimy, an orchestra plays, 
and you won’t see an octopus slouch on a couch!—“Oh, no!” 

Olivia liked her eggs scrambled. 
She didn’t like eggs over easy. 
“It’s the firm eggs I choose; all the other eggs ooze, 
and oozy eggs make me feel queasy!” 

Odelay, odelay, odelay—oh! 
Odelay, odelay—aye! 
I could sing odelay all day 
because o words are such fun to say!

Oh, I could sing odelay all day because 
o words are such fun to say!"),
                // LyricsIndex.PIECE_15_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter P Song</color></b>

The postman brought Polly’s invitation 
to Patty’s party on Wednesday at one. 
We’ll eat pieces of pizza, play ping-pong for prizes. 
The party starts promptly. Prepare to have fun! 

Polly ran to purchase Patty some presents 
at a place in the Pico Street Mall. 
She bought her a pen, and a pink and purple platypus, 
a peppermint stick, and a popcorn ball! 

Puh-puh-puh-puh-puh p! 
Oh, what a popular letter is p! 
I smile every time letter p is in a rhyme. 
The perfect letter for me is puh-puh-puh-puh-puh p!

Now, Pearl and Peter asked their parents, 
perhaps they could possibly get them a pet. 
Pearl and Peter and their parents all pondered. 
What kind of pet did they plan that they’d get? 

They parked their car at the pound downtown. 
What playful pup would they pick? 
Pearl and Peter knew they picked the right pup 
when the perky little puppy they picked gave a lick! 

Puh-puh-puh-puh-puh p! 
Oh, what a popular letter is p! 
I smile every time letter p is in a rhyme. 
The perfect letter for me is puh-puh-puh-puh-puh p!

Here are a few more puh-puh-puh-puh p words: 
pig, pickles, pasta, and punch, 
pinecone, pumpkin, pretzels, and pony, 
and porcupine pudding for lunch! Mmm! Pretty good!

Puh-puh-puh-puh-puh p! 
Oh, what a popular letter is p! 
I smile every time letter p is in a rhyme. 
The perfect letter for me is puh-puh-puh-puh-puh p!

Practically perfect!"),
                // LyricsIndex.PIECE_16_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter Q Song</color></b>

When you see a q, and it’s next to a u, it sounds like “qu,” 
as in quack-quack and quail, 
qu-qu-qu-quiver and qu-qu-qu-quiz. 
What a quality letter this letter q is! 

Q is for quake! When something starts quaking, 
there’ll be lots of rumbling and rattling and shaking! 
Q is for quilt—a warm cozy spread. 
Just like a blanket, it goes on your bed! 

Q is for questions—things you want to know— 
like, “What is a quince? Where does a quince grow?” 
Q is for quick! Quick means to be fast. 
If you run very quickly, you won’t come in last! 

Quiddily quiddily diddly doo—this is a song that is all about q. 
Quiddily quiddily diddly dee—q is the letter that comes after p! 

Q is for queen! The queen’s name is Alice. 
She lives with King Quincy in quite a nice palace. 
Shhh! Try to whisper, the queen is asleep. 
Q is for quiet, so don’t make a peep! 

Q’s for quartet—that means there are four. 
And q’s for quintet! Just add one more! 
A set of four singers is called a quartet. 
A quintet means that there are five in the set! Five in the set! 

Quiddily quiddily diddly doo—this is a song that is all about q. 
Quiddily quiddily diddly dee—q is the letter that comes after p! 

Now you know lots of words starting with q. 
Now it’s time to quit. 
To quit means, “I’m through!” 
Yes, it’s true! 

Quiddily quiddily diddly doo—this was a song that was all about q. 
Quiddily quiddily diddly dee—q is the letter that comes after p! 
Q is the letter that comes after p!"),
                // LyricsIndex.PIECE_17_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter R Song</color></b>

Rah! Rah! Ray, ray, ray! 
Rah! Ray, ray, roo! 
Lots of r words just for you. 
R is the letter that follows q. 

Rick and Ray rode down the river 
in a rugged rubber raft. 
The ride was rough, rushing through the rocks. 
It was so much fun, Rick and Ray both laughed! 

Ruth removed her rainproof raincoat 
on a really rainy day. 
When a rainbow reached across the sky, 
Ruth rejoiced and said, “Hooray!” 

Rah! Rah! Ray, ray, ray! 
Rah! Ray, ray, roo! 
Lots of r words just for you. 
R is the letter that follows q. 

Rascal Rex was a runaway rabbit, 
running through the radish patch. 
Farmer Reggie ran after Rex, 
and caught that rabbit! What a catch! 

Ruby Rose tied bright red ribbons 
‘round the ringlets in her hair. 
She wore a dress with rows of ruffles 
and raised the roof at the county fair. 

Rah! Rah! Ray, ray, ray! 
Rah! Ray, ray, roo! 
Lots of r words just for you. 
R is the letter that follows q.

Rutabaga, raisin, rocket, riddle, rickety, rackety, roo! 
Recipe, rooster, rhythm, room—these are all r words, too! 

Rah! Rah! Ray, ray, ray! 
Rah! Ray, ray, roo! 
Lots of r words just for you. 
R is the letter that follows q.

Rah! Rah! Ray, ray, ray! 
Rah! Ray, ray, roo! 
Lots of r words just for you. 
R is the letter that follows q.
All right!"),
                // LyricsIndex.PIECE_18_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter S Song</color></b>

Seven sailors in a sailboat 
sailed across the salty sea. 
They settled in and watched the sunset, 
eating a sandwich and sipping tea. 

Sam and Sue saw seven seagulls 
soaring high up in the sky. 
The seagulls swirled and swooped and swayed. 
It’s such a sight to see ’em fly! 

It isn’t very hard to guess, 
this song’s about the letter s. 
More than any words, by far, 
start with letter s, the one that follows r: the letter s! 

Susie Seal sang for her supper, 
singing songs to get some fish. 
Speckled, spotted, spiny, striped 
sardines and salmon are so dee-lish! 

I see Sydney in the sandbox. 
Sally’s stringing beads on strings. 
And, I see Simon’s sister swimming 
and Sara somewhere swingin’ on the swings! 

It isn’t very hard to guess, 
this song’s about the letter s. 
More than any words, by far, 
start with letter s, the one that follows r: the letter s!

Lots of s words are fun to say. 
So let’s all say some, and this is how: 
silly, soapy, sloppy, slurpy, sleepy. 
Wow! I think you’ve got it now!

It isn’t very hard to guess, 
this song’s about the letter s. 
More than any words, by far, 
start with letter s, the one that follows r: the letter s!"),
                // LyricsIndex.PIECE_19_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter T Song</color></b>

Tommy built his towers tall. At times it took two hours. 
When tiny Timmy toddled by, he toppled Tommy’s towers. 

Ted wore tap shoes when he danced. Tara wore pink toe shoes. 
Ted tapped in top hat and tuxedo. Tara wore two tutus. 

Tah t-tah t-tah, tah t-tah t-tee—
     join with me and shout, “Whoopee!” 
Tah t-tah t-tah, tah t-tah t-tee—for that totally terrific letter t. 

Tony tooted on his tuba: oompah, oompah, oompah-pah. 
Tyrone sang Tony’s top ten tunes: tra la la la la-lah. 

Troy has a tarantula. And Terry has a turtle. 
Tina’s toucan’s name is Tex. Her tadpole’s name is Myrtle. 

Tah t-tah t-tah, tah t-tah t-tee—
     join with me and shout, “Whoopee!” 
Tah t-tah t-tah, tah t-tah t-tee—for that totally terrific letter t.

Tickle, tackle, tinsel, tassel, tooth, and tic-tac-toe. 
Tapioca, ten, tattoo, are t words that you know. 
Tulip, turkey, teeth and taffy, tick-tock, time, and toy. 
Tomato, table, tip and top—more t words to enjoy! 

Tah t-tah t-tah, tah t-tah t-tee—
     join with me and shout, “Whoopee!” 
Tah t-tah t-tah, tah t-tah t-tee—for that totally terrific letter t.
It’s that totally terrific letter t!"),
                // LyricsIndex.PIECE_20_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter U Song</color></b>

Woo-hoo! A-woo-hoo! Woo-hoo for letter u! 
For who? Uh-uh! For me! 
Uh-uh, no no—for letter u! 
Woo-hoo! A-woo-hoo! Woo-hoo for letter u! 
U comes after t! 
A-woo-hoo! Uh-huh! A-woo-hoo! 

Up, up, up! Up and away! 
Up where? Up there? Oh no! Up here! 
Up and over! Upside down! 
Up above the atmosphere! 

Woo-hoo! A-woo-hoo! Woo-hoo for letter u! 
For who? Uh-uh! For me! 
Uh-uh, no no—for letter u! 
Woo-hoo! A-woo-hoo! Woo-hoo for letter u! 
U comes after t! 
A-woo-hoo! Uh-huh! A-woo-hoo!

Lots of u words start with “uh”: untie, unsnap, unwrap, undo, 
unbutton this, unbuckle that, unplug, unpack, to name a few! 
Now, some u words start with the sound of “yu”: 
as in uniform, use, and ukulele. 
And sometimes u makes the sound of “oo”: 
as in Una, Umberto, and Ulalaili! 

Woo-hoo! A-woo-hoo! Woo-hoo for letter u! 
For who? Uh-uh! For me! 
Uh-uh, no no—for letter u! 
Woo-hoo! A-woo-hoo! Woo-hoo for letter u! 
U comes after t! 
A-woo-hoo! Uh-huh! A-woo-hoo!

Letter u!"),
                // LyricsIndex.PIECE_21_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter V Song</color></b>

When you see a v, it sounds like “v” 
as in very, very good, or very, very mad, 
or very, very, very, very happy, 
or very, very, very, very glad! 

Lots of names begin with v— 
Veronica, Vinny, and Valerie, 
Violet, Vernon, Vance, and Vic, 
or Victoria—take your pick! 

Vee vie vo! Vee vie vum! 
Viddle viddle, viddle diddle dee! 
A very, very, very merry little song 
for the valuable letter v! 

When Vera took her vitamin 
she played better on her violin. 
She also sang with a velvet voice, 
but the violin was Vera’s choice! 

Volcanoes are what Victor likes. 
Up volcanoes, Victor hikes. 
It’s very hot! 
But, Victor vows it is not! 

Vee vie vo! Vee vie vum! 
Viddle viddle, viddle diddle dee! 
A very, very, very merry little song 
for the valuable letter v!

A few more words that start with v: 
vacuum, vent, and victory, 
vegetable, vehicle, vine, and vest. 
There isn’t time to name the rest! 

Vee vie vo! Vee vie vum! 
Viddle viddle, viddle diddle dee! 
A very, very, very merry little song 
for the valuable letter v!

Vee vie vo! Vee vie vum! 
Viddle viddle, viddle diddle dee! 
A very, very, very merry little song 
for the valuable letter v!"),
                // LyricsIndex.PIECE_22_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter W Song</color></b>

Words that begin with w have a “w-w-w” sound, 
like when and where, wish and wash, wind and wind and wound. 

Willamina watched a whale while wading in the water. 
When the whale went swimming by, 
     a wave that whale made caught her! 

Wesley Worm was wiggling by while Wally Wolf was sleeping. 
Wendy Warbler whistled when she saw a wildcat creeping. 

Wackadoo! Wackadoo! Wacka-wacka-doo! 
These wacky words that start with w. 
Wackadee! Wackadee! Wacka-wacka-dee! 
W is the letter that follows v! Whoa-whoa!

Wanda Witch waved her wand, 
     and whoosh went something weird. 
I wonder where that witchy went. Wanda disappeared! Wow! 

Wackadoo! Wackadoo! Wacka-wacka-doo! 
These wacky words that start with w. 
Wackadee! Wackadee! Wacka-wacka-dee! 
W is the letter that follows v! Whoa-whoa!

Here are a few more words for you— 
wallaby, wagon, willow, and woo, 
watermelon, winter, window, and world, 
all start with the wonderful w. 
And guess what! What? The word word starts with w too! Whooo!

Wackadoo! Wackadoo! Wacka-wacka-doo! 
These wacky words that start with w. 
Wackadee! Wackadee! Wacka-wacka-dee! 
W is the letter that follows v! Whoa-whoa!
Whoa-whoa-whoa…w!"),
                // LyricsIndex.PIECE_23_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter X Song</color></b>

Mmm—wanna sing about the letter x?

Extra! Extra! Let’s talk about it! 
Letter x! Letter x! I want to shout about it! 
An exceptional letter, extraordinary too—
letter x is the one that follows w! 

X! X! X! X! 
X! X! X! X! 

Now, x sounds like “ks” inside of a word! 
So every time you see an x, this is how it’s heard— 
excite, exceed, extreme, extent, 
explore, explode—that’s excellent! 

X! X! 
X! X! X! X!

Now, when you see an x at the end of a word, 
the sound of “ks” will still be heard, 
as in six, fix, ax, and mix, 
flex, fox, wax, and ox.

Now, x is a crossing, and x marks the spot! 
If you want to know some more, this is what I’ve got: 
When x starts a word it’s got the sound of a z. 
Will I give you an example? Most definitely! 
Xylophone, the instrument! 
Well, that’s one that you’ve probably heard. 
Well, I think it’s kind of funny that x can start a word! 

X! Can I get an x? X! What a great letter. 
X is my buddy. X is my friend.
X is the one I can see at the end. 
X! That’s letter x, y’all. That’s letter x. X! 
X! X! Let me tell you about x! X! X! 
One more time, one more time, say x!"),
                // LyricsIndex.PIECE_24_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter Y Song</color></b>

Y, oh y, oh y, y, y! Y, oh y, oh y, y, y!
Aye yi yi yi, yi yi yi! Let’s sing about the letter y! 

Yogi was a yapping dog who would yap-yap loud and hard. 
Yogi yip-yapped in the house, and he yip-yapped in the yard! 

Y, oh y, oh y, y, y! Y, oh y, oh y, y, y!
Aye yi yi yi, yi yi yi! Let’s sing about the letter y! 

Yolanda had a yellow bird who would yodel her a song. 
When Yolanda fed him yogurt, the bird yodeled all day long! 

Y, oh y, oh y, y, y! Y, oh y, oh y, y, y!
Aye yi yi yi, yi yi yi! Let’s sing about the letter y! 

Now, here are two more popular y words. 
     Come on and take a guess! 
The answer is you, spelled y-o-u, and yes, spelled y-e-s! 

Y, oh y, oh y, y, y! Y, oh y, oh y, y, y!
Aye yi yi yi, yi yi yi! Let’s sing about the letter y! 

Y, oh y, oh y, y, y! Y, oh y, oh y, y, y!
Aye yi yi yi, yi yi yi! Let’s sing about the letter y!"),
                // LyricsIndex.PIECE_25_ALPHABET
                new Data(
@"<b><color=#004dff>The Letter Z Song</color></b>

The last letter of the alphabet is “z” “z” z, 
as in Zelda, Ziva, Zoey, Zeke, and Zachary! 

Zazza marazzama, zazza maroo. 
Zazza marazza, zigga zaggity zoo. 
It’s fun to say z words—try it, you’ll see! 
Zizzily, zazzily, zippity zappity z! 

Z is for zebra, zipper, and zoo. 
Z for zucchini and zeppelin, too! 
Z is for zither, zinnia, zing, 
ziti and zombie and zing-ama-thing! 
What’s a zing-ama-thing? 

Zazza marazzama, zazza maroo. 
Zazza marazza, zigga zaggity zoo. 
It’s fun to say z words—try it, you’ll see! 
Zizzily, zazzily, zippity zappity z!

Z is for zero, zany, and zest. 
Z is for zephyr—a breeze from the west. 
Z is for zip code and zillion, because 
z’s a great letter, if ever there was! 
If ever there was! 

We’ve come to the end of the alphabet, now— 
twenty-six letters, from a to z! Wow! 
Let’s finish this song with the last letter, z. 
Now you know the chorus. Sing it with me! 

Zazza marazzama, zazza maroo. 
Zazza marazza, zigga zaggity zoo. 
It’s fun to say z words—try it, you’ll see! 
Zizzily, zazzily, zippity zappity z!

Zazza marazzama, zazza maroo. 
Zazza marazza, zigga zaggity zoo. 
It’s fun to say z words—try it, you’ll see! 
Zizzily, zazzily, zippity zappity z!

Zazza marazzama, zazza maroo. 
Zazza marazza, zigga zaggity zoo. 
It’s fun to say z words—try it, you’ll see! 
Zizzily, zazzily, zippity zappity z!"),
            },
            // LyricsCategory.FAVORITE_SINGALONGS
            new Data[] {
                // LyricsIndex.PIECE_00_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>Old MacDonald</color></b>

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a cow, e-i-e-i-o. 
With a “moo moo” here,
and a “moo moo” there,
here a “moo,” there a “moo,” 
everywhere a “moo moo.”
Old MacDonald had a farm, e-i-e-i-o. 

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a horse, e-i-e-i-o. 
With a “neigh neigh” here,
and a “neigh neigh” there,
here a “neigh,” there a “neigh,” 
everywhere a “neigh neigh.”
Old MacDonald had a farm, e-i-e-i-o. 

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a duck, e-i-e-i-o. 
With a “quack quack” here,
and a “quack quack” there,
here a “quack,” there a “quack,”
everywhere a “quack quack.”
Old MacDonald had a farm, e-i-e-i-o. 

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a pig, e-i-e-i-o. 
With an “oink oink” here,
and an “oink oink” there,
here an “oink,” there an “oink,”
everywhere an “oink oink.”
Old MacDonald had a farm, e-i-e-i-o. 

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a sheep, e-i-e-i-o. 
With a “baa baa” here,
and a “baa baa” there,
here a “baa,” there a “baa,”
everywhere a “baa baa.”
Old MacDonald had a farm, e-i-e-i-o.

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a chicken, e-i-e-i-o. 
With a “cluck cluck” here,
and a “cluck cluck” there,
here a “cluck,” there a “cluck,”
everywhere a “cluck cluck.”
Old MacDonald had a farm, e-i-e-i-o.

Old MacDonald had a farm, e-i-e-i-o. 
And on his farm he had a dog, e-i-e-i-o. 
With a “woof woof” here,
and a “woof woof” there,
here a “woof,” there a “woof,”
everywhere a “woof woof.”
Old MacDonald had a farm, e-i-e-i-o."),
                // LyricsIndex.PIECE_01_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>5 Little Monkeys</color></b>

Five little monkeys jumping on the bed. 
One fell off and bumped his head. 
Mama called the doctor, and the doctor said, 
No more monkeys jumping on the bed!

Four little monkeys jumping on the bed. 
One fell off and bumped his head. 
Mama called the doctor, and the doctor said, 
No more monkeys jumping on the bed!

Three little monkeys jumping on the bed. 
One fell off and bumped his head. 
Mama called the doctor, and the doctor said, 
No more monkeys jumping on the bed!

Two little monkeys jumping on the bed. 
One fell off and bumped his head. 
Mama called the doctor, and the doctor said, 
No more monkeys jumping on the bed!

One little monkey jumping on the bed. 
He fell off and bumped his head. 
Mama called the doctor, and the doctor said,
No more monkeys jumping on the bed!

No little monkeys jumping on the bed.
None fell off and bumped their head. 
Mama called the doctor, and the doctor said, 
Put those monkeys back in the bed!"),
                // LyricsIndex.PIECE_02_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>The Wheels on the Bus</color></b>

The wheels on the bus go round and round, 
round and round, round and round. 
The wheels on the bus go round and round, 
all through the town. 

The wipers on the bus go swish, swish, swish, 
swish, swish, swish, swish, swish, swish. 
The wipers on the bus go swish, swish, swish, 
all through the town. 

The horn on the bus goes beep, beep, beep, 
beep, beep, beep, beep, beep, beep. 
The horn on the bus goes beep, beep, beep, 
all through the town. 

The people on the bus go up and down, 
up and down, up and down. 
The people on the bus go up and down, 
all through the town. 

The babies on the bus go whah, whah, whah, 
whah, whah, whah, whah, whah, whah. 
The babies on the bus go whah, whah, whah, 
all through the town.
 
The grownups on the bus go shh, shh, shh, 
shh, shh, shh, shh, shh, shh. 
The grownups on the bus go shh, shh, shh, 
all through the town. 

The wheels on the bus go round and round, 
round and round, round and round. 
The wheels on the bus go round and round, 
all through the town. 

All through the town. 
All through the town."),
                // LyricsIndex.PIECE_03_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>The Itsy Bitsy Spider</color></b>

The itsy bitsy spider 
climbed up the water spout. 
Down came the rain 
and washed the spider out. 
Out came the sun 
and dried up all the rain. 
So the itsy bitsy spider 
climbed up the spout again. 

The itsy bitsy spider 
climbed up the water spout. 
Down came the rain 
and washed the spider out. 
Out came the sun 
and dried up all the rain. 
So the itsy bitsy spider 
climbed up the spout again."),
                // LyricsIndex.PIECE_04_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>If You're Happy and You Know It</color></b>

Are you ready? (Yeah!)
Terrific! It’s time to get happy!

If you're happy and you know it, clap your hands.
If you're happy and you know it, clap your hands.
If you're happy and you know it, and you really want to show it,
if you're happy and you know it, clap your hands.

If you're happy and you know it, stomp your feet.
If you're happy and you know it, stomp your feet.
If you're happy and you know it, and you really want to show it,
If you're happy and you know it, stomp your feet.

If you're happy and you know it, nod your head.
If you're happy and you know it, nod your head.
If you're happy and you know it, and you really want to show it,
If you're happy and you know it,nod your head.

If you're happy and you know it, shout, “Hooray!” (Hooray!)
If you're happy and you know it, shout, “Hooray!” (Hooray!)
If you're happy and you know it, and you really want to show it,
If you're happy and you know it, shout, “Hooray!” (Hooray!)

If you're happy and you know it, do all four.
Clap your hands! Stomp your feet!
Nod your head! Shout, “Hooray!” (Hooray!)

If you're happy and you know it, do all four.
Clap your hands! Stomp your feet!
Nod your head! Shout, “Hooray!” (Hooray!”)

If you're happy and you know it, and you really want to show it,
if you're happy and you know it, clap your hands.
If you're happy and you know it, and you really want to show it,
If you're happy and you know it, clap your hands.

That was great, everyone.
Nice job!"),
                // LyricsIndex.PIECE_05_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>The Ants Go Marching One by One</color></b>

The ants go marching one by one.
Hurrah! Hurrah!
The ants go marching one by one.
Hurrah! Hurrah!
The ants go marching one by one-
The little one stops to suck his thumb.
And they all go marching
down to the groundShout, “Hooray!”
to get out of the rain.

The ants go marching two by two.
Hurrah! Hurrah!
The ants go marching two by two.
Hurrah! Hurrah!
The ants go marching two by two-
The little one stops to tie his shoe.
And they all go marching
down to the ground
to get out of the rain.

The ants go marching three by three.
Hurrah! Hurrah!
The ants go marching three by three.
Hurrah! Hurrah!
The ants go marching three by three-
The little one stops to climb a tree.
And they all go marching
down to the ground
to get out of the rain.

The ants go marching four by four.
Hurrah! Hurrah!
The ants go marching four by four.
Hurrah! Hurrah!
The ants go marching four by four-
The little one stops to shut the door.
And they all go marching
down to the ground
to get out of the rain.

The ants go marching five by five.
Hurrah! Hurrah!
The ants go marching five by five.
Hurrah! Hurrah!
The ants go marching five by five-
The little one stops to take a dive.
And they all go marching
down to the ground
to get out of the rain.

The ants go marching six by six.
Hurrah! Hurrah!
The ants go marching six by six.
Hurrah! Hurrah!
The ants go marching six by six-
The little one stops to pick up sticks.
And they all go marching
down to the ground
to get out of the rain. 

The ants go marching seven by seven. 
Hurrah! Hurrah!
The ants go marching seven by seven. 
Hurrah! Hurrah!
The ants go marching seven by seven-
The little one stops to look to heaven. 
And they all go marching
down to the ground
to get out of the rain. 

The ants go marching eight by eight.
Hurrah! Hurrah!
The ants go marching eight by eight. 
Hurrah! Hurrah!
The ants go marching eight by eight-
The little one stops to shut the gate. 
And they all go marching
down to the ground
to get out of the rain. 

The ants go marching nine by nine.
Hurrah! Hurrah!
The ants go marching nine by nine. 
Hurrah! Hurrah!
The ants go marching nine by nine-
The little one stops to check the time. 
And they all go marching
down to the ground
to get out of the rain. 

The ants go marching ten by ten.
Hurrah! Hurrah!
The ants go marching ten by ten. 
Hurrah! Hurrah!
The ants go marching ten by ten-
The little one stops to say, “The end!” 
And they all go marching
down to the ground
to get out of the rain."),
                // LyricsIndex.PIECE_06_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>Twinkle, Twinkle Little Star</color></b>

Twinkle, twinkle little star. 
How I wonder what you are. 
Up above the world so high, 
like a diamond in the sky. 
Twinkle, twinkle little star. 
How I wonder what you are. 

Twinkle, twinkle little star. 
How I wonder what you are. 
Twinkle, twinkle all the night, 
sharing with us all your light. 
Twinkle, twinkle little star. 
How I wonder what you are."),
                // LyricsIndex.PIECE_07_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>Head, Shoulders, Knees, and Toes</color></b>

Head, shoulders, knees and toes, 
knees and toes. 
Head, shoulders, knees and toes, 
knees and toes. 

Eyes, and ears, and mouth,
and nose. 
Head, shoulders, knees and toes—
knees and toes! 

Head, shoulders, knees and toes—
knees and toes! 
Head, shoulders, knees and toes, 
knees and toes. 

Eyes, and ears, and mouth,
and nose. 
Head, shoulders, knees and toes—
knees and toes! 

Head, shoulders, knees and toes, 
knees and toes. 
Head, shoulders, knees and toes, 
knees and toes. 

Eyes, and ears, and mouth,
and nose. 
Head, shoulders, knees and toes—
knees and toes!

Eyes, and ears, and mouth,
and nose. 
Head, shoulders, knees and toes, 
knees and toes. 

Head, shoulders, knees and toes, 
knees and toes. 
Head, shoulders, knees and toes,
knees and toes!"),
                // LyricsIndex.PIECE_08_FAVORITE_SINGALONGS
                new Data(
@"<b><color=#004dff>Ten in the Bed</color></b>

There were ten in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were nine in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were eight in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were seven in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were six in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were five in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were four in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were three in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There were two in the bed 
and the little one said, 
“Roll over! Roll over!” 
So they all rolled over and one fell out. 

There was one in the bed 
and the little one said, 
“Goodnight!”")
            },
            // LyricsCategory.FUN_FUNDAMENTALS
            new Data[] {
                // LyricsIndex.PIECE_00_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>A World of Continents and Oceans</color></b>

Our Earth is a very, very, very big place!
It is covered by water and land.
It has five huge oceans, where we can swim, 
And seven continents, where we can stand.

Asia is the continent that has the most people.
It’s also the largest in size.
It has the 50 highest mountains in the world—
Their peaks reach high into the skies.

Second largest is Africa.
It’s the hottest continent of all.
It has the largest sandy desert in the world
And animals both large and small.

If Africa’s hottest, then which is the coldest?
Antarctica—but it’s so very cold.
It’s only home to seals, penguins, 
and other birds.
Though there’s snow, it’s the driest, I’m told!

And which is the wettest? It’s South America!
Rainforests cover much of its face.
Millions of animal species live there.
You’ll find them all over the place!

Our Earth is a very, very, very big place!
It is covered by water and land.
It has five huge oceans, where we can swim, 
And seven continents, where we can stand.

Let’s look at Australia. 
It’s the smallest of continents. 
The fewest people call it home.
Most of its land is the bushland and outback,
Where koalas and kangaroos roam.

Now on to Europe. Though it’s rather small,
It has dozens of famous old cities.
Berlin, Madrid, Paris, London, and Rome—
Each city is uniquely pretty!

Last but not least is North America.
It’s the continent that I know best.
It is the home of our own United States—
A wonder from East Coast to West!

But let’s not forget, there are also five oceans.
Please let me be quite specific.
Their names are the Southern, 
Atlantic, and Arctic,
The Indian, and the Pacific!

Our Earth is a very, very, very big place!
It is covered by water and land.
It has five huge oceans, where we can swim,
And seven continents, where we can stand.

I hope you learned something 
about all the continents
And the names of our five oceans.
Hopefully, someday you will travel to each,
But only if you get the notion!

Our Earth is a very, very, very big place!
It is covered by water and land.
It has five huge oceans, where we can swim, 
And seven continents, where we can stand."),
                // LyricsIndex.PIECE_01_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Shawna's 3D Shapes</color></b>

Let’s sing about 3-dimensional shapes
No two look the same.
We see these six shapes everywhere.
Let’s learn them all by name!

Let’s start with spheres, 
like the Earth and the moon,
And the sun in our sky of blue!
Balls are spheres that are lots of fun!
Oranges and marbles are, too.

There are six sides on each cube you find,
and each side is a square.
Sugar and blocks can be shaped like cubes,
Like the ice cubes in your glass, there! 

Let’s sing about three-dimensional shapes.
No two look the same!
We see these six shapes everywhere.
Let’s learn them all by name!

Rectangular prisms have six sides.
I can think of quite a few —
Like a shoe box, a train car, 
along stick of butter, 
A brick, and a suitcase, too.

With a circle on the bottom 
and a point at the top,
A cone is a shape you’ll see.
Party hats and tee-pees are shaped like cones—
And so is a green pine tree!

Let’s sing about 3-dimensional shapes.
No two look the same!
We see these six shapes everywhere.
Let’s learn them all by name!

Cylinders have circles at each end,
Like a soup can or paper towel roll!
Drinking straws and glasses have cylinder shapes
And so does our school flag pole!

What shape has three or more triangular sides
And a point at the top—can you guess? 
The base can be a square, or a different shape!
Say “a pyramid”, and I’ll say, “yes!”

Let’s sing about 3-dimensional shapes
No two look the same!
We see these six shapes everywhere.
Now you know them all by name!"),
                // LyricsIndex.PIECE_02_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Counting by 10s</color></b>

Counting by tens is so easy to do.
Just give a listen, and I’ll teach you.
Come sing with me, and by the end of this song,
You’ll be counting by tens all day long!

10, 20, 30—we’re on a roll.
40, 50, 60—we’re close to our goal.
70, 80, 90—we’re almost done.
Just count 100—it’s simple and fun!

Counting by tens is so easy to do.
Just give a listen, and I’ll teach you.
Come sing with me, and by the end of this song,
You’ll be counting by tens all day long!

10, 20, 30, 40—listen to you.
50, 60, 70, 80—we’re almost through.
90 and 100—you did it again.
Now you can count by tens, no matter where or when!

Counting by tens is so easy to do.
Just give a listen, and I’ll teach you.
Come sing with me, and by the end of this song,
You’ll be counting by tens all day long!

Let’s sing it once more, now all the way through.
Counting by tens is so easy to do:
10, 20, 30, 40, 50, 60, 70, 80, 90, 100!
Singit out loud!
10, 20, 30, 40, 50, 60, 70, 80, 90, 100!
You should be proud!

You’ve learned to count by tens in one short little song.
Show everyone you know, and have them sing along!

Counting by tens is so easy to do.
Just give a listen, and I’ll teach you.
Come sing with me, and by the end of this song,
You’ll be counting by tens all day long!"),
                // LyricsIndex.PIECE_03_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>The Colors</color></b>

There are three primary colors. 
They are red and yellow and blue! 
When any two colors are mixed together, 
they make a brand new color for you! 

There are three secondary colors. 
Yellow and blue together make green! 
Red and yellow make orange! 
Red and blue make purple! 
Colors that you all have seen! 
(We all have seen.) 

Colors make everything beautiful. 
Colors bring joy to our eyes. 
The colors of flowers, 
of leaves in the fall, 
a sunset, a rainbow, 
and beautiful blue skies! 

Then there’s black, brown, gray, and white. 
Colors that you see every day. 
Dirt is brown. Snow is white. 
The night sky is black. 
Rain clouds and dolphins, they are gray! 

When you look all around you see colors! 
No matter where you go, there they are. 
It’s so much fun to learn about colors. 
They’re all around us, near and far! 
(Near and far.) 

Colors make everything beautiful. 
Colors bring joy to our eyes. 
The colors of flowers, 
of leaves in the fall, 
a sunset, a rainbow, 
and beautiful blue skies! 

Colors make everything beautiful. 
Colors bring joy to our eyes. 
The colors of flowers, 
of leaves in the fall, 
a sunset, a rainbow, 
and beautiful blue skies!"),
                // LyricsIndex.PIECE_04_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Sing the Alphabet</color></b>

Let’s learn the alphabet from A to Z!
Please sing the letters along with me.

A is for apple, and B is for ball,
C is for candle, and D is for doll!
E is for elbow, and F is for five,
G is for goldfish, and H is for hive!

I is for igloo, and J is for jam,
K is for kitten, and L is for lamb!
M is for monkey, and N is for nurse,
O is for olive, and P is for purse!

Let’s learn the alphabet from A to Z!
Please sing the letters along with me.

Q is for quiet, and R is for rose,
S is for seal, and T is for toes!
U is for under, and V is for vest
W is for water, and ox ends in x!

Let’s learn the alphabet from A to Z!
Please sing the letters along with me.

Y is for yo-yo, and Z is for zoo!
I’ve had fun singing the alphabet with you!"),
                // LyricsIndex.PIECE_05_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Cap to Cape</color></b>

I know you know the alphabet and sound of every letter. Here’s a little trick that will help you to read better. E can have a long sound and a short sound, too. But sometimes e is silent, and here’s what it will do:

What can make a baseball cap a superhero’s cape? What can make a tap-tap-tap become a roll of tape? What can turn this little cat into my sister Cate? The magical silent letter e!

What can make a fish’s fin into something fine? What can turn a safety pin into a big tall pine? What will give my brother Tim a watch that tells the time? The magical silent letter e!

It’s magical, amazing - that silent letter e.
I wonder just how many silent e words there can be.

What will make this old tin can into a fancy cane? What will give this beardless man a furry lion’s mane? What makes this old frying pan into a window pane? The magical silent letter e!

It’s magical amazing - that silent letter e. I wonder just how many silent e words there can be.

Although you will not hear it in every single word,in words that end in e, sometimes the e is not heard. That e will make the other vowel that you hear sound long.

That’s what you should remember from this happy little song. Our time is almost over but just before I go, here’s a few more silent e words that you will want to know:

Cub to cube, bit to bite, and also hug to huge. All of these are silent e words that you will want to use.

It’s magical, amazing - that silent letter e. I wonder just how many silent e words there can be. It’s magical, amazing - that silent letter e. I wonder just how many silent e words you will see!"),
                // LyricsIndex.PIECE_06_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Coins!</color></b>

We jingle and we jangle, 
you see us all around—
In a piggy bank or pocket, 
or even on the ground!
We come in different sizes. 
We do not look the same.
I wonder if you know 
each of the four of us by name.
 
I’m a President Lincoln penny,
A coin that is worth one cent.
When you save a lot of us,
together we can be well spent!

I’m a shiny five-cent nickel—
President Jefferson is who you see.
If you give someone five pennies,
you’ll get back one of me!

We jingle and we jangle, 
you see us all around—
In a piggy bank or pocket, 
or even on the ground!
We come in different sizes. 
We do not look the same.
I wonder if you know 
each of the four of us by name?

I’m a very thin little dime
with President Roosevelt’s face.
If you have two nickels or ten pennies,
then they can take my place!
I’m a shiny George Washington quarter—
the largest coin of the four.
I equal one nickel and two dimes,
worth twenty-five cents at the store!

We jingle and we jangle, 
you see us all around—
In a piggy bank or pocket, 
or even on the ground!
We come in different sizes. 
We do not look the same.
I wonder if you know
each of the four of us by name?

We jingle and we jangle, 
watch for us all around—
Sometimes we are lost, 
but we are also often found!
Now you know each coin by name, 
by value, and by face,
Make sure to save us up 
and keep us in a safe place!"),
                // LyricsIndex.PIECE_07_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Explore and Discover</color></b>

Explorers ask questions. They have curious minds.
They explore to learn answers to questions of all kinds!

Explore and discover the world outside.
See a rainbow, or hear a new sound.
Learn about weather, the sun, plants, and rocks.
Or look for new bugs on the ground.
 
Explore and discover! Discover and explore!
Learn something new that you did not know before.

You’re an explorer when you read a book.
It’s a journey from beginning to end.
Learn new ideas, new facts, and new words.
Then share what you learned with a friend.

Explore and discover! Discover and explore!
Learn something new that you did not know before.

Go be an explorer—observe, think, and learn.
Solve a problem or puzzle for fun.
Experiment! Imagine! Look all around.
You’ll be proud of yourself when you’re done.

Explore and discover! Discover and explore!
Learn something new that you did not know before.

Explorers discover by trying new things.
They take chances and might make mistakes.
Explorers keep going! They never give up—
For as long as discovery takes.

Explore and discover! Discover and explore!
Learn something new that you did not know before.
Learn something new that you did not know before!"),
                // LyricsIndex.PIECE_08_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>The Backwards Alphabet</color></b>

Let’s have some fun with the alphabet 
and sing it in a brand-new way! 
Instead of going from A to Z, 
let’s go from Z to A! 

Z! Y! 
Z, Y, X! 
Y, X, W! 
V! U! 
V, U, T! 
T, S, R, Q, P! 
O! N! 
M, L, K! 
After K comes letter J! 
I, H, G! 
F, E, D! 
Then C, then B, then A! 

Sing the Backwards Alphabet Song with me! 
I think you’ve all learned how. 
Let’s start with Z and end with A. 
All together now! 
Sing with me! 
OK! 

Z! Y! 
Z, Y, X! 
Y, X, W! 
V! U! 
V, U, T! 
T, S, R, Q, P! 
O! N! 
M, L, K! 
After K comes letter J! 
I, H, G! 
F, E, D! 
Then C, then B, then A! Hooray! 

Sing the Backwards Alphabet Song with me! 
I think you’ve all learned how. 
Let’s start with Z and end with A. 
All together now! 

Sing the Backwards Alphabet Song with me! 
I think you’ve all learned how. 
Let’s start with Z and end with A. 
All together now! 

Let’s put it all together… 
Z, Y, X, W, V, U, T. 
S, R, Q, then P, O, N. 
M, L, K, J, I, H, G. 
Then comes F, then E, then D! 

Three more to go! 

Then C, then B, then A! 
Sing the Backwards Alphabet Song with me! 
I think we’ve all learned how. 
Let’s start with Z and end with A. 
All together now! Hooray!"),
                // LyricsIndex.PIECE_09_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>If I Were a Dinosaur</color></b>

Dinosaurs once roamed the Earth
In sizes big and small.
They crawled on four legs on the ground
And strolled upright and tall.
They walked on land, flew in the sky,
And wandered by the sea.
If I were a dinosaur, which one would I be?

Apatosaurus! 
Stegosaurus! 
Maybe one of these?
Did they have the features
that would be just right for me?

I could be a carnivore, and eat only meat,
Or instead, an herbivore.
Then plants would be a treat!
I might have wings, or spikes, or clubs
--or maybe have all three!
If I did then everyone would be afraid of me!

Hadrosaurus! 
Spinosaurus!
Maybe one of these?
Did they have the features
that would be just right for me?

What if I had long fierce claws,
and rows of big sharp teeth,
Or horns, or bony plates,
to protect my body underneath.
I’d be covered all in scales,
and I might have feathers, too.
I’d hatch from an egg,
like other reptiles do.

Velociraptor! 
T-Rex!
Maybe one of these?
Did they have the features
that would be just right for me?

But if I were a dinosaur,
I’d not be here today.
They lived millions of years ago.
They’re extinct now, people say.
I’d miss my friends, my dog, my books,
And all my family.
All that would be left
would be some fossils of me. 

Ankylosaurus! 
Triceratops!
Maybe one of these?
I think that I will stay a boy.
That seems just right for me!"),
                // LyricsIndex.PIECE_10_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Watch Them Grow</color></b>

Take a look around you. Plants are everywhere.
They grow low to the ground and high into the air.
Many of the plants you see were once just tiny seeds.
If you want to grow a plant, here’s the recipe!

Take the plant’s seeds, and put them down into the ground.
Cover them with dirt, and pour some water all around.
Soon each seed will sprout into a little green stem.
Give them lots of air and sun and water now and then.

Plant your favorite flower seeds all in a row.
Water them all, and you can see how they grow.

Plants have five parts. First come the stem and the roots.
Next appear the leaves and then the flowers and the fruits.
Some fruit grows on vines or shrubs, like grapes and berries.
Some grows on trees, like apples, oranges, and cherries.

Plant your favorite fruit seeds all in a row.
Water them all, and you can see how they grow.

Vegetables are parts of plants, like kale and spinach leaves.
You’re eating plant roots when you say, “Pass the carrots, please.”
Peas are tasty seeds, and celery is a yummy stem.
Artichokes and brussels sprouts are flowers. We eat them!

Plant your favorite vegetables all in a row.
Water them all, and you can see how they grow.

Lots of plants can grow without a garden or a yard.
Plant seeds in a window pot.It’s not very hard.
Make sure that they get water, air, and light from the sun.
You’ll find that growing plants is both exciting and fun!"),
                // LyricsIndex.PIECE_11_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Safety Check</color></b>

What should you do before you ride in a car, before you walk across the street before you hike very far, before you ride your bike? What should you do before you roller-skate or ride a skateboard, too?

Do the safety check - the safety check.
Do the safety check - the safety check.

Well you want to be safe before you go have fun. The safety check’s important for everyone. No matter if you’re young or very, very old, here’s a few safety tips that we all need to know!

Do the safety check - the safety check.
Do the safety check - the safety check.

When you play a sport you should wear proper shoes, wear all safety gear, and follow all the rules. If you skate wear guards on your elbows, wrists, and knees. When you ride your bike, put on your helmet, pease.

Make sure you only cross when you have a green light. Don’t forget reflectors if you walk or ride at night. Take a look for stop signs when you’re riding on your bike. Bring lots of water when you go on a hike.

Do the safety check - the safety check.
Do the safety check - the safety check.

When waiting for the bus don’t move toward it ’til it stops. Wait on the sidewalk with your friends, mom, or pop. Here’s another tip every bus rider should know: when you get off the bus, walk in front as you go.

Take a look both ways before you cross the street. In buses and cars, you gotta stay in your seat. Never forget to put your seatbelt on. Don’t distract the driver when you’re having fun.

That’s the safety check - the safety check.
That’s the safety check - the safety check.

Walk only on the sidewalk, never in the road. Cross only in the crosswalk no matter where you go. Stay close to an adult when you’re in the parking lot. Drivers may not see whether you’re careful or not!

Last but not least: Don’t talk to strangers. This safety tip’s important to avoid many dangers. But is you need some help, do you know what to do: Dial 9-1-1 there’s someone there to help you.

That’s the safety check - the safety check.
That’s the safety check. Just do the safety check!"),
                // LyricsIndex.PIECE_12_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Bugs 'n' Things</color></b>

Centipedes and caterpillars have a lot of feet.
I wonder: When it’s hot out, do their feet burn from the heat?
But if they had to cover them, their moms would sing the blues
Because they’d have to buy their kids so many pairs of shoes!

Bugs ’n’ things!
Bugs ’n’ things!

It’s hard to hold this wiggly squiggly thing that likes to squirm.
I bet you guessed I’m talking about an ooey-gooey worm.
You might think they’re slimy, but a bird thinks they’re just fine.
Once I held one in my hand. Now he’s a friend of mine!

A spider weaves a web of silk. She is a master spinner.
Upon her web she waits to trap her breakfast, lunch, and dinner.
So if a spider asks a fly to drop in for some pie,
Even if it’s chocolate cream, he’d better fly on by!

Bugs ’n’ things!
Bugs ’n’ things!
Creatures that crawl and things that have wings—
Bugs ’n’ things!

Now if you stop to watch an ant, you’d see to your surprise—
That tiny thing can carry leaves and bread crumbs twice its size!
So when you think that someone who is small cannot be strong,
Think about that little ant, and you will know you’re wrong.

Bugs ’n’ things!
Bugs ’n’ things!
Creatures that crawl and things that have wings—
Bugs ’n’ things!

Bugs ’n’ things!
Bugs ’n’ things!
Bugs! Things! Bugs! Things!
Bugs ’n’ things!

Bugs! Things! Bugs! Things!
Bugs ’n’ things!
Creatures that crawl and things that have wings—
Bugs ’n’ things!"),
                // LyricsIndex.PIECE_13_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Similar Words</color></b>

There are so many different words—
Which one should you choose?
Sometimes it’s tough deciding
Just the right words you should use.

Is that dog giant, huge, or big?
Is that kitten tiny or small?
Is that a rock or a boulder?
Is that a tall fence or a wall?

Did you look or squint or peek?
Did I sleep or doze or snooze?
Understanding words like these
Will help you know which word to use.

Is summer sweltering or hot?
Is winter cold or freezing?
Is fall blustery or windy?
Is spring weather nice or pleasing?

When pondering a riddle,
Do you want hints or tips or clues?
Understanding words like these
Will help you know which word to use.

You see, these words are similar—
They sort of mean the same thing.
Listen and you’ll learn more
As I vocalize or sing!

Is this lovely hat maroon or red?
Is that dress pink or rose?
Are those shoes gold or yellow?
Is she wearing tights or hose?

Aqua, navy, teal, and turquoise
Are all different blues.
Understanding words like these
Will help you know which word to use!

Now you’ve learned some similar words.
What others can you find?
Look and listen for new words,
And keep them in your mind!"),
                // LyricsIndex.PIECE_14_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>A Week Is Seven Days</color></b>

Seven days are in one week. That’s right!
Each day is something new.
Now, think about the many things
that you may want to do.

Sunday is the first day.
Have fun with the family.
A drive, the zoo, a picnic—
or maybe do all three!

Monday is the second day.
The week is on its way.
What a good idea it is
to go outside and play!

Sunday! Monday!
Tuesday! Wednesday! Thursday!
Friday! Saturday!
Then start again on Sunday.
A week is seven days!

Tuesday is the third day—
a great day for the park.
Swinging, sliding, climbing things
until the sky gets dark!

Wednesday is the fourth day.
And something that’s fun to know—
it’s in the middle of the week
with three more days to go!

Sunday! Monday!
Tuesday! Wednesday! Thursday!
Friday! Saturday!
Then start again on Sunday.
A week is seven days!

Thursday is the fifth day—
a play date with a friend.
You have so much fun that you
never want this day to end!

Friday is the sixth day.
Outside, you hear some rain.
Do a puzzle! Draw a picture!
Read a story or play a game!

Sunday! Monday!
Tuesday! Wednesday! Thursday!
Friday! Saturday!
Then start again on Sunday.
A week is seven days!

Saturday’s the seventh day.
And now the week is done.
Seven days go by so fast
when you are having fun!

Sunday! Monday!
Tuesday! Wednesday! Thursday!
Friday! Saturday!
Then start again on Sunday.
A week is seven days!

Sunday! Monday!
Tuesday! Wednesday! Thursday!
Friday! Saturday!
Then start again on Sunday.
A week is seven days!

I said a week is seven days. Yeah!"),
                // LyricsIndex.PIECE_15_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>What is the Weather Today?</color></b>

What is the weather like outside today?
Can my friends and I go outside and play?

Could it be rainy and drippy and foggy?
Will I need an umbrella? 
Will my sneakers get soggy?
Or maybe it’s windy. 
My hair will be blowing!
The trees may bend over,
and leaves will get going.

What if it's freezing, 
with icicles and snow?
I could build a snowman! 
But will Mom let me go?
It could even be hailing! 
Ice falls from the clouds.
Then I can’t go outside. 
It’s too wet and too loud!

What is the weather like outside today?
Can my friends and I go outside and play?

What if it’s hot 
and the sun shines too bright?
When I’m sweaty and hot, 
I don't feel quite right.
Or it could be so cloudy I can’t see the sun.
When clouds hide the sunshine, 
it’s not as much fun.

But maybe it’s perfect! 
There’s no snow or ice.
There’s no wind, rain, or hail. 
The weather is nice.
There are so many ways 
that the weather can be.
Maybe all kinds of weather 
are okay with me!

Because I really just want to 
go outside and play—
My friends and I want to
play outside today!"),
                // LyricsIndex.PIECE_16_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Counting by 5s</color></b>

Counting by 5s is so easy to do.
Just give a listen and I’ll teach you.
Come sing with me, and by the end of this song
You’ll be counting by 5s all day long!

5, 10, 15, we’re on a roll!
20, 25, 30, we’re close to our goal!
35, 40, 45, we’re almost done!
Now just count “50!” It’s simple and fun!

Counting by 5s is so easy to do.
Just give a listen and I’ll teach you.
Come sing with me and by the end of this song
You’ll be counting by 5s all day long!

5, 10, 15, 20, listen to you!
25, 30, 35, you’re almost through.
40, 45, 50, you did it again!
Now you can count by 5s,
no matter where or when.

Counting by 5s is so easy to do.
Just give a listen and I’ll teach you.
Come sing with me, and by the end of this song,
You’ll be counting by 5s all day long!

Let’s sing it once more,
now all the way through.
You know counting by 5s is so easy to do!
5, 10, 15, 20, 25, 30, 35, 40, 45, and 50!
5, 10, 15, 20, 25, 30, 35, 40, 45, and 50!
You’ve learned to count by 5s 
in one short little song,
Show everyone you know
and have them sing along!

Counting by 5s is so easy to do.
Just give a listen and I’ll teach you.
Come sing with me and by the end of this song
You’ll be counting by 5s,
Yes, you’ll be counting by 5s all day long!"),
                // LyricsIndex.PIECE_17_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>The Four Seasons</color></b>

We sing of the four seasons:
chilly winter, ice and snow,
lovely springtime blossoms,
the summer sun’s warm glow.
When leaves are turning color,
we know that it is fall.
We sing of the four seasons
and look forward to them all.

Winter is the coldest season.
Feel the north wind blow.
You wear your mittens, hat, and boots
when playing in the snow.
But there are many places
where winter’s not so cold,
like Phoenix, Arizona
and Florida, I’m told.

After winter comes the spring,
and sunshine warms the air.
The buds on trees and flowers bloom
with color everywhere!
In spring, rain showers wet the earth
and melt the ice and snow.
Leaves and grass turn green again
and things begin to grow.

We sing of the four seasons:
chilly winter, ice and snow,
lovely springtime blossoms,
the summer sun’s warm glow.
When leaves are turning color,
we know that it is fall.
We sing of the four seasons
and look forward to them all.

Then comes summer, sunny summer.
Outside you will play—
sandy beaches, parks, and pools
to go to every day!
You can make a lemonade stand—
a quarter for a cup.
The summer sun is oh-so-hot,
and thirsty friends will drink it up.

When the summer season’s over,
then fall puts on a show.
The trees turn yellow, red, and brown,
and gusty winds will blow.
The autumn leaves go swirling
as they drop without a sound,
and soon a leafy blanket
is covering the ground.

At the very end of fall,
winter starts, and then
spring and summer come and go.
The cycle starts again!

We sing of the four seasons:
chilly winter, ice and snow,
lovely springtime blossoms,
the summer sun’s warm glow.
When leaves are turning color,
we know that it is fall.
We sing of the four seasons
and look forward to them all."),
                // LyricsIndex.PIECE_18_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Look at All the Colors I Can See</color></b>

Look at all the colors I can see! 
I see big red apples in the tree. 
I can see my yellow cat, 
I can see my big blue hat. 
Oh, look at all the colors I can see! 

Look at all the colors I can see! 
I can see green leaves up in the tree. 
I can see my big orange ball, 
Purple flowers by the wall. 
Oh, look at all the colors I can see! 

Look at all the colors I can see! 
I can see the brown trunk of the tree. 
I see white clouds in the sky, 
And a blackbird flying by. 
Oh, look at all the colors I can see! 

Red and yellow make orange.
Yellow and blue make green.
Blue and red make purple.
Red and white make pink.
White and black make gray.
All the colors make brown!

Look at all the colors I can see! 
Now I see gray rain clouds by the tree. 
If we get a few rain showers, 
Then I'll see big bright pink flowers. 
Oh, look at all the colors I can see! 

I see colors of the rainbow 
In the world that's all around me, 
Oh, look at all the colors I can see!"),
                // LyricsIndex.PIECE_19_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>The Shapes Song</color></b>

Take a look around you.
Shapes are everywhere!
A window is a rectangle.
A napkin is a square!

Triangle, rectangle, circle, and heart,
diamond, square, oval, and star—
These are some of the most popular shapes
out of all the shapes there are!

A sail looks like a triangle.
A circle is a ring!
There are diamond shapes, and oval shapes,
and shapes for every thing!

Triangle, rectangle, circle, and heart,
Diamond, square, oval, and star—
These are some of the most popular shapes
out of all the shapes there are!
All the shapes there are!

Can you guess a shape that twinkles?
That would be a star!
A heart shape is the sign of love—
A favorite shape, by far!
A favorite shape, by far!

Triangle, rectangle, circle, and heart,
diamond, square, oval, and star—
These are some of the most popular shapes
out of all the shapes there are!
All the shapes there are!

Now that you know all your shapes,
see what you can see!
Look up! Look down! Look all around—
that’s where shapes will be!
That’s where shapes will be!

Triangle, rectangle, circle, and heart,
Diamond, square, oval, and star—
These are some of the most popular shapes
out of all the shapes there are!

Triangle, rectangle, circle, and heart,
diamond, square, oval, and star—
These are some of the most popular shapes
out of all the shapes there are!
All the shapes there are!"),
                // LyricsIndex.PIECE_20_FUN_FUNDAMENTALS
                new Data(
@"<b><color=#004dff>Count to 10</color></b>

Here’s my thumb! I have 1! 
My 1 thumb is lots of fun! 
Counting things is how I play! 
Count to 1 all through the day! 

I have eyes! 1 and 2! 
My 2 eyes are very blue! 
Counting things is how I play! 
Count to 2 all through the day! 

See the owls, there are 3! 
3 brown owls up in the tree! 
Counting things is how I play! 
Count to 3 all through the day! 

I have shells! I have 4! 
4 shells from the ocean floor! 
Counting things is how I play! 
Count to 4 all through the day! 

See the bees? There are 5! 
I see 5 bees by the hive! 
Counting things is how I play! 
Count to 5 all through the day! 

Here are chairs, with 6 bears! 
6 bears sitting on 6 chairs! 
Counting things is how I play! 
Count to 6 all through the day! 

See my coins! I have 7! 
1, 2, 3, 4, 5, 6, 7! 
Counting things is how I play! 
Count to 7 all through the day! 

See the birds? There are 8! 
8 birds sitting on the gate! 
Counting things is how I play! 
Count to 8 all through the day! 

I have books! I have 9! 
My 9 books are in a line! 
Counting things is how I play! 
Count to 9 all through the day! 

See the cars? I count 10! 
10 cars driving home again! 
Counting things is how I play! 
Count to 10 all through the day!"),
                new Data(
@"<b><color=#004dff>My Body</color></b>

My head is on top of my body. 
My head has a nose, mouth, and teeth. 
My head has two eyes and ears. 
My body is special to me! 

Eyes, ears, mouth, teeth— 
my body is special to me, to me! 
My body can do many things. 
My body is special to me! 

My body has wrists and ankles. 
My body has elbows and knees. 
My body has hips and shoulders. 
My body is special to me! 

Ankles, wrists, elbows, knees— 
my body is special to me, to me! 
My body can do many things. 
My body is special to me! 

My body has ten toes and fingers. 
My body has two hands and feet. 
My body has two arms and legs. 
My body is special to me! 

Fingers, toes, hands, feet— 
my body is special to me, to me! 
My body can do many things. 
My body is special to me!"),
                new Data(
@"<b><color=#004dff>What We Say</color></b>

We say good morning when we wake up,
for our day, every day.
We say good morning when we wake up
to all our friends and family.

When we see people, we say hello,
wave hello, to all we know.
When we see people we say hello
to all our friends and family.

When we want something, we say please—
“Will you please help me please?”
When we want something, we say please
to all our friends and family.

We should say thank you for your help,
for a gift, for everything.
We should say thank you every day
to all our friends and family.

When we go home, we say goodbye,
wave goodbye, bye bye bye.
When we go home we say goodbye
to all our friends and family.

We say good night when day is done/
Time for bed, sleepy head.
We say good night when day is done
to all our friends and family."),
                new Data(
@"<b><color=#004dff>Seven Days to Play</color></b>

A week has seven days. 
A week has seven days. 
There are many ways to play 
in a week with seven days! 

On Monday we can jump. 
On Monday we can jump. 
Up and down we jump and bump. 
On Monday we can jump! 

On Tuesday we can run. 
On Tuesday we can run. 
Fast and slow we run for fun. 
On Tuesday we can run! 

On Wednesday we can hop. 
On Wednesday we can hop. 
In and out we hop a lot. 
On Wednesday we can hop! 

On Thursday we can walk. 
On Thursday we can walk. 
Near and far we walk and talk. 
On Thursday we can walk! 

On Friday we can sing. 
On Friday we can sing. 
Loud and soft we cheer and sing. 
On Friday we can sing! 

On Saturday we can dance. 
On Saturday we can dance. 
High and low we dance and prance. 
On Saturday we can dance! 

On Sunday we can rest. 
On Sunday we can rest. 
If we rest, we’ll be our best. 
On Sunday we can rest. 

A week has seven days. 
A week has seven days. 
There are many ways to play 
in a week with seven days!"),
            },
        };

        //! 指定番号カテゴリーの歌詞取得
        public static Data[] GetLyricsData(int category)
        {
            // Returns the inner array for one group as it is stored, with no copy made. For
            // example, category 0 gives the 26-element alphabet array. A caller that writes into
            // the returned array, such as result[0] = something, changes what every later lookup
            // sees. Any category below 0 or above 2 makes the array access throw
            // IndexOutOfRangeException, since nothing here checks the range.
            return m_LyricsData[category];
        }   // GetLyricsData()

        //! 指定番号カテゴリー番号の指定歌詞取得
        public static Data GetLyricsData(int category, int index)
        {
            // Indexes twice, first into the group and then into the song, and returns the shared
            // Data instance. For example, (0, 25) gives the letter Z song and (2, 23) gives the
            // last entry of the third group. But (1, 9) throws IndexOutOfRangeException, because
            // group 1 only has indexes 0 to 8. The upper limit depends on the group, so a caller
            // has to check it against GetLyricsData(category).Length, not against any one fixed
            // count.
            return m_LyricsData[category][index];
        }   // GetLyricsData()
    }   // LyricsData
}   // namespace BribeRex.Scene.V1
